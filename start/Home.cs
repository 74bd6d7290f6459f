// Scene 2, "Scene1": the home base. "Main Camera" with its scripts; the ground where a wave plays out (the
// zombies come from the left along one lane, meet the pins, then the block, then the survivors, and walk on to
// Track); the top panel with the resource counts, the day and the buttons; the popups of the wave and the rest
// phase; the game-over canvas; the prefabs. The rest phase's menus are HomeMenus' (start/HomeMenus.cs), which finds
// the canvases made here by name (BuildingCanvas, GunsCanvas, ChangeGunCanvas) or through the camera's scripts.
//
// The ground, in world units, x to the right (the scripts' own numbers set the scale: pistols and shotguns reach
// 30 to 39 units, rifles 264 to 301, the Dragunov 411; the hero won't shoot closer than 150):
//   SpawnPoint -480 · Pins -60 (on the ground) · Block -24 · survivors -12, -6, 0 · hero 130 (raised 60) · Track 170.
// Zombies walk at 20 units a second. Every body is a box 10 wide and 40 high on the lane y = 0, so a zombie
// touches the pins, the block and the survivors, the survivors' level shots cross it, and a zombie biting the block
// is within every survivor gun's reach. The hero has no box: the zombies walk past him to Track. Bullets fly at
// 600 a second, so that in their 1.5 s they reach the farthest zombie a gun aims at.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Home
{
    static readonly Vector2 BodySize = new Vector2(10, 40);

    public static void Scene1()
    {
        var cam = Camera(typeof(SQL), typeof(Names), typeof(Translate3), typeof(DataLoad), typeof(DaysTimer), typeof(InGameUI), typeof(Spawn));
        var load = cam.GetComponent<DataLoad>();
        var days = cam.GetComponent<DaysTimer>();
        var ui = cam.GetComponent<InGameUI>();
        var spawn = cam.GetComponent<Spawn>();
        var tr = cam.GetComponent<Translate3>();
        // DataLoad.Start turns on the one the save asks for: Spawn for a wave, DaysTimer for the rest phase.
        days.enabled = false;
        spawn.enabled = false;
        load.Sounds = cam.GetComponent<AudioListener>();
        load.Music = days.music = cam.GetComponent<AudioSource>();
        load.Music.loop = true;
        var click = Obj("Click", cam.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        click.clip = Resources.Load<AudioClip>("click");
        ui.click = days.click = click;

        Ground(load, days, spawn);
        TopPanel(load, days, ui, spawn, tr);
        Popups(days, ui, tr);
        GameOverCanvas(tr);
        // The menus' canvases, hidden but active so that Timer, GunsTimer, SurvsMenu and Gunitem find them by name.
        ui.build = Canvas("BuildingCanvas", false);
        ui.guns = Canvas("GunsCanvas", false);
        Canvas("ChangeGunCanvas", false);
        Prefabs(load, days, ui, spawn);

        HomeMenus.Build(cam);
        Wire();
    }

    static void Ground(DataLoad load, DaysTimer days, Spawn spawn)
    {
        Obj("Track", new Vector3(170, 0, 0));
        spawn.spawnpoint = Obj("SpawnPoint", new Vector3(-480, 0, 0)).transform;
        load.PinsPoint = Obj("PinsPoint", new Vector3(-60, -16, 0)).transform;
        load.BlockPoint = Obj("BlockPoint", new Vector3(-24, 0, 0)).transform;
        load.SurvPoint = new[] { Obj("SurvPoint1", new Vector3(-12, 0, 0)).transform, Obj("SurvPoint2", new Vector3(-6, 0, 0)).transform, Obj("SurvPoint3", new Vector3(0, 0, 0)).transform };
        load.PlayerPoint = Obj("PlayerPoint", new Vector3(130, 60, 0)).transform;
        // The night sky fades in over the rest phase and out again for the wave.
        days.nsky = Obj("NightSky", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        days.nsky.sprite = Resources.Load<Sprite>("nightsky");
        days.nsky.color = new Color(1, 1, 1, 0);
    }

    // The panel over the ground: the counts every script shares, the day, the countdown, the wave's progress and
    // the buttons of both phases.
    static void TopPanel(DataLoad load, DaysTimer days, InGameUI ui, Spawn spawn, Translate3 tr)
    {
        var top = Canvas("TopPanel", true);
        ui.toppanel = top;
        var p = top.transform;
        load.bullets = days.bulletscount = ui.bulletscount = Text("BulletsCount", p);
        load.food = days.foodcount = ui.foodcount = Text("FoodCount", p);
        load.water = days.watercount = ui.watercount = Text("WaterCount", p);
        load.med = days.medscount = ui.medcount = Text("MedCount", p);
        load.metal = days.metalcount = ui.metalcount = Text("MetalCount", p);
        load.wood = days.woodcount = ui.woodcount = Text("WoodCount", p);
        load.stone = days.stonecount = ui.stonecount = Text("StoneCount", p);
        load.brains = Text("PeopleCount", p);
        load.daystext = days.daystext = tr.days = Text("DaysText", p);
        days.infotext = tr.info = Text("InfoText", p);
        days.infotext.enabled = false;
        spawn.waveslider = Widget<Slider>("WaveProgress", p);

        // The speed button shows its x1/x2/x4 sprite; the others show whether they can be tapped.
        ui.speedbutton = Button("SpeedButton", p, "x1button").gameObject;
        ui.pauseb = Tap("PauseButton", p, "pause");
        ui.awardbutton = Tap("AwardButton", p, "award").gameObject;
        var skip = Tap("SkipButton", p, "skip");
        load.skipbutton = days.skipbutton = skip;
        tr.skip = Text("skip", skip.transform);
        days.buildb = Tap("BuildButton", p, "build");
        days.survb = Tap("SurvsButton", p, "survs");
        days.gunsb = Tap("GunsButton", p, "guns");
        days.changeb = Tap("ChangeButton", p, "change");
        days.raidb = Tap("RaidButton", p, "raid");
    }

    // A button that the start's "show" lists while it can be tapped (the Button before its Image).
    static Button Tap(string name, Transform parent, string sprite)
    {
        var b = Obj(name, parent, typeof(Button), typeof(Image));
        b.GetComponent<Image>().sprite = Resources.Load<Sprite>(sprite);
        return b.GetComponent<Button>();
    }

    // The popups of the rest phase that DaysTimer and InGameUI open: a new survivor, a warning, a random event.
    static void Popups(DaysTimer days, InGameUI ui, Translate3 tr)
    {
        ui.newsurv = Canvas("NewSurvCanvas", false);
        var ns = ui.newsurv.transform;
        tr.newsurvtitle = Text("newsurvtitle", ns);
        ui.newsurvhead = Widget<Image>("newsurvhead", ns);
        ui.survname = Text("survname", ns);
        ui.survgun = Text("survgun", ns);
        Tap("NewSurvOK", ns, "ok");

        ui.warningcanv = Canvas("WarningCanvas", false);
        ui.warningtext = Text("warningtext", ui.warningcanv.transform);
        Tap("WarningClose", ui.warningcanv.transform, "ok");

        days.eventcanv = Canvas("EventCanvas", false);
        days.eventinfo = Text("eventinfo", days.eventcanv.transform);
        Tap("EventClose", days.eventcanv.transform, "ok");
    }

    // "GameOverCanvas": Move finds it by name, and its GameOver shows itself through the Canvas on the same object.
    static void GameOverCanvas(Translate3 tr)
    {
        var canvas = Canvas("GameOverCanvas", false);
        var over = canvas.gameObject.AddComponent<GameOver>();
        over.gameover = canvas;
        var p = canvas.transform;
        tr.gotitle = Text("gotitle", p);
        over.info = Text("info", p);
        over.days = Text("days", p);
        over.killed = Text("killed", p);
        over.dead = Text("dead", p);
        over.score = Text("score", p);
        over.highscore = tr.highscore = Text("highscore", p);
        over.highscore.enabled = false;
        tr.goinfo = Text("goinfo", p);
        over.share = Tap("share", p, "share");
        tr.goshare = Text("goshare", over.share.transform);
        over.mainmenu = Tap("mainmenu", p, "menu");
        tr.gomm = Text("gomm", over.mainmenu.transform);
    }

    static void Prefabs(DataLoad load, DaysTimer days, InGameUI ui, Spawn spawn)
    {
        var trail = Prefab(() =>
        {
            var g = Obj("BulletTrail", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MoveTrail));
            g.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("trail");
            g.GetComponent<BoxCollider2D>().size = new Vector2(4, 1);
            g.GetComponent<MoveTrail>().moveSpeed = 600;
            return g;
        });

        foreach (var gun in Guns)
        {
            var g = gun;
            var prefab = Prefab(() =>
            {
                var s = Body("S" + g, "Surv", typeof(DataLoad).Assembly.GetType(g), typeof(SurvScript), typeof(BoxCollider2D));
                s.GetComponent<BoxCollider2D>().size = BodySize;
                s.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("GunSounds/" + (g == "MP5" ? "M16" : g) + "Shooting");
                var script = s.GetComponent(typeof(DataLoad).Assembly.GetType(g));
                Field(script, "BulletTrailPrefab").SetValue(script, trail);
                return s;
            });
            Field(load, "S" + gun).SetValue(load, prefab);
        }

        load.PlayerwithDragunov = Hero<PDragunov>("PlayerwithDragunov", "Dragunov", trail);
        load.PlayerwithM21 = Hero<PM21>("PlayerwithM21", "M21", trail);
        load.PlayerwithRemington = Hero<PRemington>("PlayerwithRemington", "Remington", trail);

        load.Block = Prefab(() =>
        {
            var b = Obj("Block", null, typeof(BoxCollider2D), typeof(BlockScript));
            b.tag = "Block";
            b.GetComponent<BoxCollider2D>().size = new Vector2(6, 40);
            var bs = b.GetComponent<BlockScript>();
            bs.block1 = Sprite("Block1", b.transform, new Vector3(0, -13, 0));
            bs.block2 = Sprite("Block2", b.transform, new Vector3(0, 0, 0));
            bs.block3 = Sprite("Block3", b.transform, new Vector3(0, 13, 0));
            return b;
        });
        load.Pins1 = Pins("Pins1");
        load.Pins2 = Pins("Pins2");
        load.Pins3 = Pins("Pins3");

        Func<string, GameObject> particle = name => Prefab(() =>
        {
            var g = Obj(name, null, typeof(ParticleSystem), typeof(DestroyParticle));
            g.GetComponent<ParticleSystem>().duration = 1;
            return g;
        });
        spawn.zombie = Prefab(() =>
        {
            var z = Obj("Zombie", null, typeof(Animation), typeof(AudioSource), typeof(BoxCollider2D), typeof(Move), typeof(RandomZombie));
            z.tag = "Enemy";
            z.GetComponent<BoxCollider2D>().size = BodySize;
            foreach (var part in BodyParts) Sprite(part, z.transform, Vector3.zero);
            var move = z.GetComponent<Move>();
            move.MoveSpeed = 20;
            move.BulletParticle = particle("BulletParticle");
            move.FoodParticle = particle("FoodParticle");
            move.WaterParticle = particle("WaterParticle");
            move.MedParticle = particle("MedParticle");
            move.MetalParticle = particle("MetalParticle");
            move.WoodParticle = particle("WoodParticle");
            move.StoneParticle = particle("StoneParticle");
            move.BloodParticles = particle("BloodParticles");
            move.BulletsCount = ui.bulletscount;
            move.FoodCount = ui.foodcount;
            move.WaterCount = ui.watercount;
            move.MedCount = ui.medcount;
            move.MetalCount = ui.metalcount;
            move.WoodCount = ui.woodcount;
            move.StoneCount = ui.stonecount;
            return z;
        });

        // The popup of a survivor lost to hunger or thirst: a copy of it comes in for each.
        days.deadcanvas = Prefab(() =>
        {
            var c = Obj("DeadCanvas", null, typeof(Canvas), typeof(DeadMenu));
            var dm = c.GetComponent<DeadMenu>();
            dm.deadtitle = Text("deadtitle", c.transform);
            dm.deadpic = Widget<Image>("deadpic", c.transform);
            dm.deadname = Text("deadname", c.transform);
            dm.deadinfo = Text("deadinfo", c.transform);
            Tap("SurvOK", c.transform, "ok");
            return c;
        });
    }

    // A person on the lane: the skin's sprites that DataLoad dresses, the gun with its fire point at the front
    // (the left), the animation and the gun's sound.
    static GameObject Body(string name, string tag, params Type[] scripts)
    {
        var g = Obj(name, null, typeof(Animation), typeof(AudioSource));
        g.tag = tag;
        foreach (var s in scripts) g.AddComponent(s);
        foreach (var part in BodyParts) Sprite(part, g.transform, Vector3.zero);
        var gun = Sprite("Gun", g.transform, new Vector3(-3, 5, 0));
        Obj("FirePoint", new Vector3(-4, 0, 0), gun.transform);
        return g;
    }

    // The hero, on his raised post: the gun, arms and head that his script turns towards the zombie it aims at.
    static GameObject Hero<T>(string name, string gun, GameObject trail) where T : MonoBehaviour
    {
        return Prefab(() =>
        {
            var h = Body(name, "Player", typeof(T));
            h.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("GunSounds/" + gun + "Shooting");
            var script = h.GetComponent<T>();
            var t = h.transform;
            Field(script, "gun").SetValue(script, t.Find("Gun").gameObject);
            Field(script, "Arm1").SetValue(script, t.Find("Arm-1").gameObject);
            Field(script, "Arm2").SetValue(script, t.Find("Arm-2").gameObject);
            Field(script, "Head").SetValue(script, t.Find("Head").gameObject);
            Field(script, "player").SetValue(script, h);
            Field(script, "ShotSound").SetValue(script, h.GetComponent<AudioSource>());
            Field(script, "firePoint").SetValue(script, t.Find("Gun/FirePoint"));
            Field(script, "BulletTrailPrefab").SetValue(script, trail);
            return h;
        });
    }

    static GameObject Pins(string name)
    {
        return Prefab(() =>
        {
            var p = Obj(name, null, typeof(BoxCollider2D), typeof(PinsScript));
            p.tag = "Pins";
            p.GetComponent<BoxCollider2D>().size = new Vector2(24, 8);
            var ps = p.GetComponent<PinsScript>();
            ps.pin1 = Sprite("Pin1", p.transform, new Vector3(-8, 0, 0));
            ps.pin2 = Sprite("Pin2", p.transform, new Vector3(0, 0, 0));
            ps.pin3 = Sprite("Pin3", p.transform, new Vector3(8, 0, 0));
            return p;
        });
    }

    static SpriteRenderer Sprite(string name, Transform parent, Vector3 position)
    {
        return Obj(name, position, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
    }
}
