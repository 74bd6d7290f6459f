// Scene 8, "Battle": the party meets other survivors on the way home.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Battle
{

    public static void Scene()
    {
        // Every script of the scene sits on "Main Camera", which the guns and other scripts look
        // up by name.
        var cam = Camera(typeof(SQL), typeof(Names), typeof(BattleScript), typeof(BattleCheck), typeof(Translate4));
        var bs = cam.GetComponent<BattleScript>();
        var check = cam.GetComponent<BattleCheck>();
        var tr = cam.GetComponent<Translate4>();

        // What both sides carry: the guns find the bullet counts by name, BattleScript and BattleCheck hold them.
        var hud = Canvas("BattleCanvas", true);
        // The chained assignment gives BattleScript and BattleCheck the same Text object, so a
        // change made by either is seen by both.
        bs.mybulletstext = check.mybullets = Text("MyBulletsCount", hud.transform, "0");
        bs.mymedstext = Text("MyMedsCount", hud.transform, "0");
        bs.enemybulletstext = check.ebullets = Text("EnemyBulletsCount", hud.transform, "0");
        bs.enemymedstext = Text("EnemyMedsCount", hud.transform, "0");

        // The menu canvases start hidden; BattleScript shows them.
        bs.friendscanv = Canvas("FriendsCanvas", false);
        // Labels makes one Text per name under the parent and stores it in the script's public
        // field of that name. A missing field throws ArgumentException while the scene is built.
        Labels(tr, bs.friendscanv.transform, "frheader");
        Labels(tr, Button("attack", bs.friendscanv.transform).transform, "frattack");
        bs.changebutton = Button("changebutton", bs.friendscanv.transform);
        Labels(tr, bs.changebutton.transform, "frchange");
        Labels(tr, Button("home", bs.friendscanv.transform).transform, "frhome");

        bs.enemiescanv = Canvas("EnemiesCanvas", false);
        Labels(tr, bs.enemiescanv.transform, "enheader");
        // These labels belong to BattleScript rather than Translate4, so BattleScript sets their
        // text itself.
        Labels(bs, bs.enemiescanv.transform, "requestbullets", "requestmeds");
        Labels(tr, Button("pay", bs.enemiescanv.transform).transform, "enpay");
        Labels(tr, Button("attack", bs.enemiescanv.transform).transform, "enattack");

        bs.changecanv = Canvas("ChangeCanvas", false);
        // The first change header is shared by BattleScript and Translate4.
        bs.chheader = tr.chheader1 = Text("chheader1", bs.changecanv.transform);
        bs.gunpic = Widget<Image>("gunpic", bs.changecanv.transform);
        Labels(tr, bs.changecanv.transform, "chheader2");
        Labels(bs, bs.changecanv.transform, "chbullets", "chmeds");
        Labels(tr, bs.changecanv.transform, "chheader3");
        Labels(tr, Button("yes", bs.changecanv.transform).transform, "chyes");
        Labels(tr, Button("no", bs.changecanv.transform).transform, "chno");

        bs.warningcanv = Canvas("WarningCanvas", false);
        Labels(bs, bs.warningcanv.transform, "warningtext");

        bs.resultscanv = Canvas("ResultsCanvas", false);
        Labels(tr, bs.resultscanv.transform, "restitle", "reslost");
        Labels(bs, bs.resultscanv.transform, "lpeople", "lguns");
        Labels(tr, bs.resultscanv.transform, "resres1");
        Labels(bs, bs.resultscanv.transform, "lbullets", "lmeds");
        Labels(tr, bs.resultscanv.transform, "resfound");
        Labels(bs, bs.resultscanv.transform, "fguns");
        Labels(tr, bs.resultscanv.transform, "resres2");
        Labels(bs, bs.resultscanv.transform, "fbullets", "fmeds");
        Labels(tr, Button("home", bs.resultscanv.transform).transform, "reshome");

        // The party stands on the right and shoots left, the enemies on the left and shoot right
        // (BattleScript places them at x 72..200 and -166..-34, y -139..-127).
        var blood = Prefab(() => Obj("BloodParticles", null, typeof(ParticleSystem), typeof(DestroyParticle)));
        // The party's bullets and the enemies' bullets use separate trail scripts so each side's
        // bullets can be handled apart.
        var trail = Bullet("MoveTrail", typeof(MoveTrail));
        var enemyTrail = Bullet("EnemyMoveTrail", typeof(EnemyMoveTrail));
        // For each of the 13 guns, BattleScript needs public fields S<gun> and E<gun>; Field
        // throws if either is missing.
        foreach (var gun in Guns)
        {
            // Party fighters face left (−1) and carry the "Surv" tag; enemies below face right (1)
            // and carry "Enemy".
            Field(bs, "S" + gun).SetValue(bs, Fighter("Battle" + gun, gun, typeof(BattleSurvScript), "Surv", -1, trail, blood));
            Field(bs, "E" + gun).SetValue(bs, Fighter("Enemy" + gun, gun, typeof(EnemySurvScript), "Enemy", 1, enemyTrail, blood));
        }
        // Runs once everything is built. It fills any still-empty script field that has exactly
        // one matching script in the scene.
        Wire();
    }

    /// <summary>
    /// Every bullet has a 4 by 1 hit box around its sprite.
    /// </summary>
    static GameObject Bullet(string name, Type script)
    {
        return Prefab(() =>
        {
            var b = Obj(name, null, script, typeof(SpriteRenderer), typeof(BoxCollider2D));
            b.GetComponent<BoxCollider2D>().size = new Vector2(4, 1);
            return b;
        });
    }

    // A fighter facing left (-1) or right (1): the gun script, its side's script, animation, sound, a box
    // around the body, the body parts that BattleScript dresses, and "Gun"/"FirePoint" in front of him.
    static GameObject Fighter(string name, string gun, Type side, string tag, int facing, GameObject bullet, GameObject blood)
    {
        return Prefab(() =>
        {
            // The gun script is looked up by the fighter's own name, for example BattleAK47 or
            // EnemyAK47, in BattleScript's assembly.
            var script = typeof(BattleScript).Assembly.GetType(name);
            var f = Obj(name, null, script, side, typeof(Animation), typeof(AudioSource), typeof(BoxCollider2D));
            f.tag = tag;
            f.GetComponent<BoxCollider2D>().size = new Vector2(24, 64);
            f.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("GunSounds/" + gun + "Shooting");
            // Offsets of the six body parts in BodyParts order. The x values are mirrored by
            // facing, so Arm-1 at −5 sits at +5 for a fighter facing left.
            float[] x = { 0, -5, 5, 0, -3, 3 }, y = { 22, 6, 6, 4, -16, -16 };
            for (int i = 0; i < BodyParts.Length; i++) Obj(BodyParts[i], new Vector3(x[i] * facing, y[i], 0), f.transform, typeof(SpriteRenderer));
            // The gun sits 10 units in front of the body and its fire point 12 further on. For
            // facing −1 that puts the fire point at x −22 from the fighter.
            var g = Obj("Gun", new Vector3(10 * facing, 6, 0), f.transform, typeof(SpriteRenderer));
            Obj("FirePoint", new Vector3(12 * facing, 0, 0), g.transform);
            // Both prefab references are set by field name through reflection, so each gun script
            // needs a public BulletTrailPrefab and each side script a public BloodParticles.
            Field(f.GetComponent(script), "BulletTrailPrefab").SetValue(f.GetComponent(script), bullet);
            Field(f.GetComponent(side), "BloodParticles").SetValue(f.GetComponent(side), blood);
            return f;
        });
    }
}
