// Scene 5, "Raid": the party's raid on a city. The map (houses, party list, hours, bullets, medkits) is seen by
// "Main Camera"; a house's room lies far off at x 2180..2390, seen by "FightCamera": zombies spawn on its left
// (x 2200..2330) and walk right to "TrackPoint", where the party stands (x 2345..2380) facing left.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Raid
{

    public static void Scene()
    {
        var cam = Camera(typeof(SQL), typeof(Names), typeof(NewRaid), typeof(RoomCheck));
        var raid = cam.GetComponent<NewRaid>();
        cam.GetComponent<RoomCheck>().enabled = false;
        raid.maincamera = cam.GetComponent<Camera>();
        raid.fightcamera = Obj("FightCamera", new Vector3(2285, 150, -10), null, typeof(Camera)).GetComponent<Camera>();
        raid.fightcamera.enabled = false;

        // The city map: its picture with the 7 house buttons, the hours, bullets and medkits left, the party.
        var map = Canvas("MapCanvas", true);
        Labels(raid, map.transform, "raidtimetext", "bulletstext", "medstext");
        raid.mapimage = Widget<Image>("Map", map.transform);
        raid.houses = new GameObject[7];
        for (int i = 0; i < 7; i++) raid.houses[i] = Button("House" + (i + 1), raid.mapimage.transform).gameObject;
        raid.gohomebutton = Button("GoHomeButton", map.transform);
        Labels(raid, raid.gohomebutton.transform, "homebutton");
        raid.content = Obj("content", map.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        raid.raidtile = Prefab(() =>
        {
            var tile = Obj("Raidtile", null, typeof(RectTransform), typeof(SurvsMenu));
            tile.tag = "Raidtile";
            var s = tile.GetComponent<SurvsMenu>();
            s.headicon = Widget<Image>("headicon", tile.transform);
            s.cgcanvas = Canvas("cgcanvas", false, tile.transform);
            Labels(s, tile.transform, "survname", "gun", "gunlvl");
            return tile;
        });

        // In the house: the party's bullets (spent by the guns, found by name) and medkits, the go-away button.
        var fight = Canvas("FightCanvas", true);
        raid.raidbulletstext = Text("RaidBulletsCount", fight.transform);
        Labels(raid, fight.transform, "raidmedstext");
        raid.goawaybutton = Button("GoAwayButton", fight.transform);
        Labels(raid, raid.goawaybutton.transform, "awaybutton");

        raid.raidcomplete = Canvas("RaidResultsCanvas", false);
        Labels(raid, raid.raidcomplete.transform, "resultstitle", "foundheader", "foundres", "fbullets", "fmeds", "ffood", "fwater", "fwood", "fstone", "fmetal",
            "fguns", "fpeople", "lostheader", "lostres", "lbullets", "lmeds", "lguns", "lpeople");
        Labels(raid, Button("CloseButton", raid.raidcomplete.transform).transform, "closebutton");
        raid.warningcanv = Canvas("WarningCanvas", false);
        Labels(raid, raid.warningcanv.transform, "warningtext");

        // The room: floor, wall, the point the zombies walk to, the furniture that GenerateRoom places.
        raid.floor = Obj("Floor", new Vector3(2285, 140, 4), null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        raid.wall = Obj("Wall", new Vector3(2285, 160, 5), null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Obj("TrackPoint", new Vector3(2390, 150, 3));
        raid.mebeldown = new GameObject[19];
        for (int i = 0; i < 19; i++) raid.mebeldown[i] = Mebel("Mebeldown" + (i + 1), new Vector3(0, 145, 3.5f));
        raid.mebeltop = new GameObject[7];
        for (int i = 0; i < 7; i++) raid.mebeltop[i] = Mebel("Mebeltop" + (i + 1), new Vector3(0, 160, 4.5f));

        var trail = Prefab(() =>
        {
            var t = Obj("BulletTrail", null, typeof(MoveTrail), typeof(BoxCollider2D));
            t.GetComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
            return t;
        });
        var blood = Prefab(() =>
        {
            var b = Obj("BloodParticles", null, typeof(ParticleSystem), typeof(DestroyParticle));
            b.tag = "Blood";
            return b;
        });
        raid.zombie = Prefab(() =>
        {
            var z = Body("Zombie", "Enemy", typeof(RaidMove), typeof(RandomZombie));
            z.GetComponent<RaidMove>().BloodParticles = blood;
            return z;
        });
        foreach (var gun in Guns) Field(raid, "S" + gun).SetValue(raid, Prefab(() => Survivor(gun, trail)));
        Wire();
    }

    static GameObject Mebel(string name, Vector3 position)
    {
        return Prefab(() =>
        {
            var m = Obj(name, position, null, typeof(SpriteRenderer));
            m.tag = "Mebel";
            m.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Home/" + name.ToLowerInvariant());
            return m;
        });
    }

    // A zombie or survivor: its script, animation, voice, a box of 8 x 20 and the sprites of its body.
    static GameObject Body(string name, string tag, params Type[] scripts)
    {
        var g = Obj(name, null, scripts);
        g.tag = tag;
        Add<Animation>(g);
        Add<AudioSource>(g);
        Add<BoxCollider2D>(g).size = new Vector2(8, 20);
        foreach (var part in BodyParts) Obj(part, g.transform, typeof(SpriteRenderer));
        return g;
    }

    // Raid<Gun>: the gun script, RaidSurvScript, "Gun"/"FirePoint" on the left (the side the zombies come from), the muzzle lights.
    static GameObject Survivor(string gun, GameObject trail)
    {
        var type = typeof(NewRaid).Assembly.GetType("Raid" + gun);
        var s = Body("Raid" + gun, "Surv", type, typeof(RaidSurvScript));
        s.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("GunSounds/" + gun + "Shooting");
        var g = Obj("Gun", new Vector3(-3, 2, 0), s.transform);
        Obj("FirePoint", new Vector3(-3, 0, 0), g.transform);
        var script = s.GetComponent(type);
        Field(script, "BulletTrailPrefab").SetValue(script, trail);
        Field(script, "pointlight").SetValue(script, Obj("PointLight", g.transform, typeof(Light)).GetComponent<Light>());
        Field(script, "spotlight").SetValue(script, Obj("SpotLight", g.transform, typeof(Light)).GetComponent<Light>());
        return s;
    }
}
