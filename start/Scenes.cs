// The scene list, by build index, and the scenes of the menu, character creation and loading screens.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    /// <summary>
    /// Each AddScene call appends a scene, so its place in this sequence is its build index, as the
    /// comments below count: MainMenu 0, CharCreate 1, Scene1 2, Loading 3, LoadingRaid 4, Raid 5,
    /// LoadingMain 6, LoadingBattle 7, Battle 8. Program runs this before Engine.Open(0), so moving
    /// a line changes which scene each numbered open reaches.
    /// </summary>
    public static void Register()
    {
        Engine.ClearScenes();
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("CharCreate", CharCreate);
        Engine.AddScene("Scene1", Home.Scene1);
        // The four loading scenes share one builder, Loading<T>, and differ only in the script
        // type T placed on their camera.
        Engine.AddScene("Loading", Loading<LoadingScript>);
        Engine.AddScene("LoadingRaid", Loading<LoadingRaid>);
        Engine.AddScene("Raid", Raid.Scene);
        Engine.AddScene("LoadingMain", Loading<LoadingMain>);
        Engine.AddScene("LoadingBattle", Loading<LoadingBattle>);
        Engine.AddScene("Battle", Battle.Scene);
    }

    // 0: the main menu.
    static void MainMenu()
    {
        // The menu, translation and screenshot scripts all sit on the camera object, so each is
        // fetched from it with GetComponent and wired up below.
        var cam = Camera(typeof(SQL), typeof(MainMenu), typeof(Translate1), typeof(HiResScreenShots));
        var menu = cam.GetComponent<MainMenu>();
        var tr = cam.GetComponent<Translate1>();
        cam.GetComponent<HiResScreenShots>().maincamera = cam.GetComponent<Camera>();
        // The music player is the camera's own AudioSource, and looping keeps the chosen track
        // repeating.
        menu.tracks = cam.GetComponent<AudioSource>();
        menu.tracks.loop = true;

        var bg = Obj("Background", null, typeof(SpriteRenderer), typeof(Parallax)).GetComponent<Parallax>();
        bg.scrollSpeed = 0.5f;
        bg.tileSizeZ = 20;

        var main = Canvas("MainCanvas", true);
        menu.main = main;
        Labels(tr, main.transform, "main", "play", "settings", "help", "leader", "quit", "billbutton", "leveltext", "privacytext");
        menu.levelcount = Text("levelcount", main.transform);
        menu.progress = Widget<Image>("progress", main.transform);
        menu.zombie1 = Widget<Image>("zombie1", main.transform);
        menu.zombie1.transform.localPosition = new Vector3(-50, 105, 0);
        menu.zombie2 = Widget<Image>("zombie2", main.transform);
        menu.zombie2.transform.localPosition = new Vector3(-120, 52, 0);
        // A 180-degree turn about Y mirrors zombie2, so it faces the other way from zombie1, which
        // keeps its default rotation.
        menu.zombie2.transform.localRotation = Quaternion.Euler(0, 180, 0);

        menu.quit = Canvas("QuitCanvas", false);
        Labels(tr, menu.quit.transform, "quittext");

        var set = Canvas("SettingsCanvas", false);
        menu.settings = set;
        Labels(tr, set.transform, "setthead", "sounds", "music", "son", "soff", "mon", "moff", "reset", "musheader", "forest", "epic", "ska");
        // Each name is looked up as a member of menu and given the toggle of the same name. These
        // strings must match the field names of MainMenu exactly, because a mismatch shows only at
        // run time, when this scene is built.
        foreach (var t in new[] { "sOn", "sOff", "mOn", "mOff", "forestOn", "epicOn", "skaOn" }) Field(menu, t).SetValue(menu, Widget<Toggle>(t, set.transform));
        menu.forestb = Button("forestb", set.transform, "play");
        menu.epicb = Button("epicb", set.transform, "play");
        menu.skab = Button("skab", set.transform, "play");

        menu.leaders = Canvas("LeadersCanvas", false);
        Labels(tr, menu.leaders.transform, "leaderhead", "leaderinfo", "achs", "global");
        // The leaderboard script is added to the leaders canvas itself, not to the camera, and its
        // row template is tagged Record.
        var board = menu.leaders.gameObject.AddComponent<Ldrboard>();
        board.content = Obj("content", menu.leaders.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        board.record = Prefab(() =>
        {
            var row = Obj("Record", null, typeof(RectTransform), typeof(Record));
            row.tag = "Record";
            return row;
        });

        menu.resetask = Canvas("ResetAskCanvas", false);
        Labels(tr, menu.resetask.transform, "resetask");
        menu.resetok = Canvas("ResetOkCanvas", false);
        Labels(tr, menu.resetok.transform, "resetok");

        menu.help = Canvas("HelpCanvas", false);
        var help = menu.help.gameObject.AddComponent<HelpScript>();
        // The help script receives a title, the pages label and eight title and content pairs, one
        // pair for each page.
        Labels(help, menu.help.transform, "title", "pages", "title1", "content1", "title2", "content2", "title3", "content3", "title4", "content4",
            "title5", "content5", "title6", "content6", "title7", "content7", "title8", "content8");
        help.left = Button("left", menu.help.transform);
        help.right = Button("right", menu.help.transform);

        menu.billingcanv = Canvas("BillingCanvas", false);
        var shop = menu.billingcanv.gameObject.AddComponent<Purchaser>();
        Labels(tr, menu.billingcanv.transform, "billtitle", "noadstitle", "noadscost", "d1title", "d1cost", "d1button", "d2title", "d2cost", "d2button",
            "d3title", "d3cost", "d3button", "restore");
        shop.noadsbutton = Obj("noadsbutton", menu.billingcanv.transform, typeof(Image), typeof(Button));
        Labels(tr, shop.noadsbutton.transform, "noadsbutton");
        shop.sold = Obj("sold", menu.billingcanv.transform);
        // The sold marker starts hidden.
        shop.sold.SetActive(false);
        Labels(tr, shop.sold.transform, "sold");

        menu.warningcanv = Canvas("WarningCanvas", false);
        menu.warningtext = Text("warningtext", menu.warningcanv.transform);
        menu.feedcanv = Canvas("FeedbackCanvas", false);
        Labels(tr, menu.feedcanv.transform, "feedtext", "feednottext", "feednevertext", "feedyestext");
        menu.levelhelpcanv = Canvas("LevelHelpCanvas", false);
        Labels(tr, menu.levelhelpcanv.transform, "levelhelp");
        menu.b1ggercanv = Canvas("B1ggerCanvas", false);
        Labels(tr, menu.b1ggercanv.transform, "b1text");
        Wire();
    }

    // 1: character creation.
    static void CharCreate()
    {
        var cam = Camera(typeof(SQL), typeof(Names), typeof(CharCreate), typeof(Translate2));
        var cc = cam.GetComponent<CharCreate>();
        var tr = cam.GetComponent<Translate2>();
        var canvas = Canvas("CharCanvas", true);
        Labels(tr, canvas.transform, "title", "nametext", "randbutt");
        cc.namefield = Widget<InputField>("namefield", canvas.transform);
        // The name field's placeholder text is handed to the translation script, not to
        // CharCreate.
        tr.inputtext = Text("placeholder", cc.namefield.transform);
        var hero = Obj("Hero", canvas.transform, typeof(RectTransform));
        // This uses the same by-name wiring as the settings toggles, so Body, Arm1, Arm2, Leg1 and
        // Leg2 must be fields of CharCreate.
        foreach (var part in new[] { "Body", "Arm1", "Arm2", "Leg1", "Leg2" }) Field(cc, part).SetValue(cc, Widget<Image>(part, hero.transform));
        cc.headbox = Obj("headbox", hero.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        cc.Head = Widget<Image>("Head", cc.headbox.transform);
        cc.warning = Canvas("WarningCanvas", false);
        Labels(tr, cc.warning.transform, "wtitle", "wtext");
        Wire();
    }

    // 3, 4, 6 and 7: a loading screen that counts to 100 % and opens its target.
    static void Loading<T>() where T : MonoBehaviour
    {
        var cam = Camera(typeof(T));
        var canvas = Canvas("LoadingCanvas", true);
        // T must have a field named percents that can take the Text. Both GetComponent<T>() calls
        // reach the one T added to the camera on the first line. For example, Loading<LoadingRaid>
        // puts the canvas's percents text into LoadingRaid.percents.
        Field(cam.GetComponent<T>(), "percents").SetValue(cam.GetComponent<T>(), Text("percents", canvas.transform));
    }
}
