// Scene 2, "Scene1": the rest phase's menus on the home base: building, trade, gun upgrades, survivors and their
// guns, the raid planner, pause, quit and the rewarded video.
// Home.Scene1 calls HomeMenus.Build(cam) once it has made what the menus share with the rest of the base, found here
// by name: the resource Texts (BulletsCount, FoodCount, WaterCount, MedCount, MetalCount, WoodCount, StoneCount), the
// canvas ChangeGunCanvas; BuildingCanvas and GunsCanvas through InGameUI.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the rest phase's menus onto the canvases and scripts held by the camera's InGameUI, using
/// its Translate3 as the holder of many label fields, and wires each menu script's fields to the
/// widgets it must drive. Build reads the two components from the one camera object and hands them
/// to six builders, each of which makes one menu's widgets and stores them in InGameUI, in the menu
/// script or in Translate3. The resource Texts and ChangeGunCanvas are fetched by name through
/// Named, which throws when one is missing, so Build must run only after they exist. Timer sliders
/// are made hidden, and survivor tiles, gun items and raid items are made through Prefab as
/// templates handed to their scripts.
/// </summary>
public static class HomeMenus
{
    public static void Build(GameObject cam)
    {
        var ui = cam.GetComponent<InGameUI>();
        var tr = cam.GetComponent<Translate3>();
        BuildingMenu(ui, tr);
        TradeMenu(ui, tr);
        UpgradeMenu(ui, tr);
        Survivors(ui, tr);
        RaidPlanner(ui, tr);
        PauseAndAward(ui, tr);
    }

    /// <summary>
    /// The same Text object is handed to several scripts (ChangeMenu, ChangeTimer, GunsMenu,
    /// RaidMenu), so they all hold one shared counter rather than copies.
    /// </summary>
    static Text Res(string name) { return Named(name).GetComponent<Text>(); }

    static GameObject Named(string name)
    {
        var g = GameObject.Find(name);
        // Throwing here turns a wrong call order into a clear error at build time instead of a
        // null field found later by a menu script.
        if (g == null) throw new InvalidOperationException("HomeMenus.Build needs " + name + ": call it after Home.Scene1 has made it");
        return g;
    }

    // A button with its label as a child Text.
    static Button Labelled(string name, Transform parent, object script, string field)
    {
        var b = Widget<Button>(name, parent);
        // The button is named by name, but its label Text goes into the script's field named by
        // field. For example, the trade button is named changebutton and its label goes to
        // Translate3.changebutton, while the upgrade button is named upgradegun and its label goes
        // to Translate3.gunsbutton.
        Field(script, field).SetValue(script, Text(field, b.transform));
        return b;
    }

    static Dropdown Drop(string name, Transform parent)
    {
        var g = Obj(name, parent, typeof(Dropdown), typeof(Text));
        var d = g.GetComponent<Dropdown>();
        // The caption Text sits on the dropdown's own object rather than on a child, so the chosen
        // option shows in the dropdown's own text.
        d.captionText = g.GetComponent<Text>();
        return d;
    }

    // A task's timer: a slider with its script and counter, hidden until the task runs.
    static T TimerSlider<T>(string name, Transform parent) where T : MonoBehaviour
    {
        var g = Obj(name, parent, typeof(Slider), typeof(T));
        var t = g.GetComponent<T>();
        // Every T used here must declare fields named slider and counter, since both are set by
        // name.
        Field(t, "slider").SetValue(t, g.GetComponent<Slider>());
        Field(t, "counter").SetValue(t, Text("counter", g.transform));
        // Deactivating comes last, so the fields are already set while the object starts hidden.
        g.SetActive(false);
        return t;
    }

    /// <summary>
    /// One cost line for each build item, read as Costs[i - 1] for items 1 to 12; the array must
    /// keep twelve entries or the loop in BuildingMenu reads past its end.
    /// </summary>
    static readonly string[] Costs = { "wood 12, metal 4", "wood 6, metal 14", "food 2, metal 4", "wood 2, metal 3", "wood 36, metal 4",
        "stone 36, metal 4", "wood 4, metal 36", "wood 3, metal 12", "wood 6, metal 24", "wood 8, metal 48", "wood 6, metal 25", "wood 10, metal 50" };

    // BuildMenu on BuildingCanvas, a scroll of twelve items, each with its Build button and Timer slider.
    static void BuildingMenu(InGameUI ui, Translate3 tr)
    {
        var menu = ui.build.gameObject.AddComponent<BuildMenu>();
        var parent = ui.build.transform;
        Labels(tr, parent, "buildheader");
        ui.scroll = Widget<ScrollRect>("scroll", parent);
        // The twelve items are parented to this content transform, not to the scroll itself.
        ui.content = Obj("content", ui.scroll.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        for (int i = 1; i <= 12; i++)
        {
            var item = Obj("item" + i, ui.content.transform, typeof(RectTransform)).transform;
            Labels(tr, item, "build" + i);
            // Only items 1 to 4 pass the Text that Labels left in Translate3's buildN field on to
            // BuildMenu's field of the same name; items 5 to 12 set no such field on BuildMenu.
            if (i <= 4) Field(menu, "build" + i).SetValue(menu, Field(tr, "build" + i).GetValue(tr));
            Labels(tr, item, "build" + i + "info");
            Text("cost", item, Costs[i - 1]);
            // For item 3, the button is stored in InGameUI.build3b and its label Text in
            // BuildMenu.build3b; both fields share the name but hold different objects.
            Field(ui, "build" + i + "b").SetValue(ui, Labelled("build" + i + "b", item, menu, "build" + i + "b"));
            // InGameUI keeps the slider's GameObject as sliderN, not the Timer component.
            Field(ui, "slider" + i).SetValue(ui, TimerSlider<Timer>("slider" + i, item).gameObject);
        }
    }

    // ChangeMenu with its three dropdowns, the exchange button and the ChangeTimer slider.
    static void TradeMenu(InGameUI ui, Translate3 tr)
    {
        ui.change = Canvas("ChangeCanvas", false);
        var menu = ui.change.gameObject.AddComponent<ChangeMenu>();
        var parent = ui.change.transform;
        menu.changecanvas = ui.change;
        Labels(tr, parent, "changetitle", "changeheader1");
        menu.resname = Drop("resname", parent);
        menu.rescount = Drop("rescount", parent);
        Labels(tr, parent, "changeheader2");
        menu.otherres = Drop("otherres", parent);
        menu.totalcount = Text("totalcount", parent);
        menu.changebutton = Labelled("changebutton", parent, tr, "changebutton");
        var timer = TimerSlider<ChangeTimer>("changeslider", parent);
        ui.changeslider = timer.gameObject;
        menu.timer = timer;
        // ChangeMenu and its ChangeTimer are both given the same seven resource Texts, so both
        // types must declare fields food, water, wood, stone, metal, med and bullets.
        foreach (var m in new MonoBehaviour[] { menu, timer })
        {
            Field(m, "food").SetValue(m, Res("FoodCount"));
            Field(m, "water").SetValue(m, Res("WaterCount"));
            Field(m, "wood").SetValue(m, Res("WoodCount"));
            Field(m, "stone").SetValue(m, Res("StoneCount"));
            Field(m, "metal").SetValue(m, Res("MetalCount"));
            Field(m, "med").SetValue(m, Res("MedCount"));
            Field(m, "bullets").SetValue(m, Res("BulletsCount"));
        }
    }

    // GunsMenu on GunsCanvas: the gun chosen, its figures now and next, the cost and the GunsTimer slider.
    static void UpgradeMenu(InGameUI ui, Translate3 tr)
    {
        var menu = ui.guns.gameObject.AddComponent<GunsMenu>();
        var parent = ui.guns.transform;
        menu.gunscanvas = ui.guns;
        Labels(tr, parent, "gunstitle", "choosegun");
        menu.gunsdrop = Drop("gunsdrop", parent);
        var now = Obj("now", parent, typeof(RectTransform)).transform;
        menu.gunpic1 = Widget<Image>("gunpic1", now);
        // The now group fills GunsMenu's fields ending in 1, and the next group at 127 fills those
        // ending in 2, giving the current and next figures of the chosen gun.
        Labels(menu, now, "lvl1", "range1", "rate1", "clip1", "damage1");
        var next = Obj("next", parent, typeof(RectTransform)).transform;
        menu.gunpic2 = Widget<Image>("gunpic2", next);
        Labels(menu, next, "lvl2", "range2", "rate2", "clip2", "damage2");
        Labels(tr, parent, "gunscost");
        // wood and metal are GunsMenu's own labels for the cost, unlike woodcount and metalcount
        // below, which are the shared resource counters.
        Labels(menu, parent, "wood", "metal");
        menu.woodcount = Res("WoodCount");
        menu.metalcount = Res("MetalCount");
        menu.upgradegun = Labelled("upgradegun", parent, tr, "gunsbutton");
        // The slider's object goes to both GunsMenu.gunsslider and InGameUI.gunsslider.
        menu.gunsslider = ui.gunsslider = TimerSlider<GunsTimer>("gunsslider", parent).gameObject;
    }

    // The survivors' tiles (SurvsMenu, tag Survtile) and ChangeGun on ChangeGunCanvas with its gun items.
    static void Survivors(InGameUI ui, Translate3 tr)
    {
        ui.survs = Canvas("SurvivorsCanvas", false);
        Labels(tr, ui.survs.transform, "survtitle");
        ui.survcontent = Obj("survcontent", ui.survs.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        // ChangeGunCanvas is found rather than made, and ChangeGun is added onto that existing
        // object.
        var canvas = Named("ChangeGunCanvas");
        var cg = canvas.AddComponent<ChangeGun>();
        cg.cgcanvas = canvas.GetComponent<Canvas>();
        Labels(cg, canvas.transform, "cgtitle", "cginfo");
        cg.content = Obj("content", canvas.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        ui.survtile = Prefab(() =>
        {
            var tile = Obj("Survtile", null, typeof(RectTransform), typeof(SurvsMenu));
            tile.tag = "Survtile";
            var s = tile.GetComponent<SurvsMenu>();
            s.cgcanvas = cg.cgcanvas;
            s.headicon = Widget<Image>("headicon", tile.transform);
            Labels(s, tile.transform, "survname", "gun", "gunlvl");
            // Only the label Text is kept, in SurvsMenu.btext; the tile's ChangeGun button itself
            // is stored nowhere here.
            Labelled("ChangeGun", tile.transform, s, "btext");
            return tile;
        });
        cg.gunitem = Prefab(() =>
        {
            var item = Obj("Gunitem", null, typeof(RectTransform), typeof(Gunitem));
            item.tag = "Gunitem";
            var g = item.GetComponent<Gunitem>();
            g.cgcanvas = cg.cgcanvas;
            // ui.survs is the SurvivorsCanvas made at the start of this method, so each gun item
            // knows both canvases.
            g.survscanvas = ui.survs;
            Labels(g, item.transform, "gunname", "gunlvl", "gunowner");
            g.cgbutton = Labelled("cgbutton", item.transform, g, "btext");
            return item;
        });
    }

    // RaidMenu on RaidCanvas: bullets and medkits with their PlusMinus buttons, the hours, the party list
    // (Raiditem1) and the party chooser (Raiditem2 with its toggle).
    static void RaidPlanner(InGameUI ui, Translate3 tr)
    {
        ui.raidcanv = Canvas("RaidCanvas", false);
        var menu = ui.raidcanv.gameObject.AddComponent<RaidMenu>();
        var parent = ui.raidcanv.transform;
        Labels(menu, parent, "title", "bullets");
        // Each PlusMinus gets only its button and name here; nothing in this method links it to
        // RaidMenu or to a count.
        Widget<Button>("BulletsMinus", parent).gameObject.AddComponent<PlusMinus>();
        Labels(menu, parent, "bcount");
        Widget<Button>("BulletsPlus", parent).gameObject.AddComponent<PlusMinus>();
        Labels(menu, parent, "med");
        Widget<Button>("MedsMinus", parent).gameObject.AddComponent<PlusMinus>();
        Labels(menu, parent, "mcount");
        Widget<Button>("MedsPlus", parent).gameObject.AddComponent<PlusMinus>();
        // The main and t fields start as the very same shared Text, for bullets and for medkits
        // alike.
        menu.mainbullets = menu.tbullets = Res("BulletsCount");
        menu.mainmeds = menu.tmeds = Res("MedCount");
        Labels(menu, parent, "duration");
        foreach (var h in new[] { "h2", "h4", "h6" })
        {
            // For h2, the toggle goes to RaidMenu.h2check and its label, a child of the toggle, to
            // RaidMenu.h2; h4 and h6 follow the same pattern.
            var check = Widget<Toggle>(h + "check", parent);
            Field(menu, h + "check").SetValue(menu, check);
            Labels(menu, check.transform, h);
        }
        menu.content1 = Obj("content1", parent, typeof(RectTransform)).GetComponent<RectTransform>();
        Labelled("choose", parent, menu, "choosebtn");
        Labelled("start", parent, menu, "startbtn");
        menu.raiditem1 = Prefab(() => RaidItem<Raiditem1>("Raiditem1"));
        menu.completecanv = Canvas("RaidCompleteCanvas", false);

        menu.raidchcanv = Canvas("RaidChooseCanvas", false);
        var choose = menu.raidchcanv.transform;
        Labels(menu, choose, "rctitle", "rcheader", "rcinfo");
        menu.content2 = Obj("content2", choose, typeof(RectTransform)).GetComponent<RectTransform>();
        Labelled("ok", choose, menu, "rcbutton");
        menu.raiditem2 = Prefab(() =>
        {
            // Raiditem2 is a Raiditem1-style item plus the survcheck toggle stored on its script.
            var item = RaidItem<Raiditem2>("Raiditem2");
            item.GetComponent<Raiditem2>().survcheck = Widget<Toggle>("survcheck", item.transform);
            return item;
        });
    }

    static GameObject RaidItem<T>(string tag) where T : MonoBehaviour
    {
        // The tag string is used as both the object's name and its tag, and T must declare
        // gunowner, gunname and gunlvl.
        var item = Obj(tag, null, typeof(RectTransform), typeof(T));
        item.tag = tag;
        Labels(item.GetComponent<T>(), item.transform, "gunowner", "gunname", "gunlvl");
        return item;
    }

    // Pause with the music and sound switches, quit, the rewarded video's question and its supplies.
    static void PauseAndAward(InGameUI ui, Translate3 tr)
    {
        ui.pause = Canvas("PauseCanvas", false);
        Labels(tr, ui.pause.transform, "pausetitle", "resume");
        // The music and sound labels live on InGameUI, while the other pause texts live on
        // Translate3.
        Labels(ui, ui.pause.transform, "musictext", "soundtext");
        Labels(tr, ui.pause.transform, "mainmenu", "quitbutton");
        ui.quitcanv = Canvas("QuitCanvas", false);
        Labels(tr, ui.quitcanv.transform, "quitinfo");

        // A DeadCanvas that InGameUI already holds is kept, and a new one is made only when the
        // field is null.
        if (ui.deadcanv == null) ui.deadcanv = Canvas("DeadCanvas", false);
        ui.awardwcanv = Canvas("AwardWarningCanvas", false);
        Labels(ui, ui.awardwcanv.transform, "awardwtext");
        ui.awardyescanv = Canvas("AwardCanvas", false);
        Labels(ui, ui.awardyescanv.transform, "atitletext", "abulletstext", "afoodtext", "awatertext", "awoodtext", "astonetext", "ametaltext",
            "amedstext", "aclosetext");
    }
}
