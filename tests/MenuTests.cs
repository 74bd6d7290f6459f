// Scene 0, the main menu: its jobs, the screenshot key, the scrolling background and the start's show.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    MainMenu Menu { get { return Find<MainMenu>(); } }

    [Fact]
    public void PlayGoesToCreationWithoutACharacterElseToLoading()
    {
        // A fresh save has no character, so Play leads to character creation; once the Player row
        // has a Head value, Play goes to the loading scene instead.
        Open(0);
        Do("call MainMenu.Play");
        Assert.Equal("CharCreate", Engine.SceneName);

        Save.NonQuery("UPDATE Player set Head='4'");
        Open(0);
        Do("call MainMenu.Play");
        Assert.Equal("Loading", Engine.SceneName);
    }

    [Fact]
    public void QuitDialogByButtonAndEscape()
    {
        Open(0);
        Do("call MainMenu.Quit");
        Assert.True(Menu.quit.enabled);
        Assert.False(Menu.main.enabled);
        Do("call MainMenu.NoButton");
        Assert.False(Menu.quit.enabled);
        // Escape opens the quit dialog again after NoButton has closed it, so both ways of opening
        // it are checked in one run.
        Do("key Escape");
        Assert.True(Menu.quit.enabled);
        Do("call MainMenu.YesButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SettingsAreKeptInTheSaveAndShownAgain()
    {
        Open(0);
        Do("call MainMenu.Settings");
        Assert.True(Menu.settings.enabled);
        Assert.True(Menu.sOn.isOn && Menu.mOn.isOn && Menu.forestOn.isOn);
        // Each toggle is set before its handler is called, as a click would leave it. Sounds off
        // and music off both store "0", and choosing the third track stores "3", which the assert
        // below reads back.
        Do("set MainMenu.sOff true", "call MainMenu.SoundsOff", "set MainMenu.mOn false", "call MainMenu.MusicOn",
            "set MainMenu.skaOn true", "call MainMenu.SkaOn", "call MainMenu.NoSButton");
        Assert.Equal(new[] { "0", "0", "3" }, new[] { Save.Request("Settings", "Sounds"), Save.Request("Settings", "Music"), Save.Request("Settings", "Track") });

        // Reopening the scene must rebuild the toggles from the saved values alone, so the second
        // half checks that the stored choices come back.
        Open(0);
        Do("call MainMenu.Settings");
        Assert.True(Menu.sOff.isOn && !Menu.sOn.isOn && Menu.mOff.isOn && !Menu.mOn.isOn);
        Assert.True(Menu.skaOn.isOn && !Menu.forestOn.isOn && !Menu.epicOn.isOn);
    }

    [Fact]
    public void TrackPreviewSwapsPlayAndStop()
    {
        Open(0);
        // Previewing one track turns its button into a stop icon and loads that clip. Starting a
        // second track resets the first button to play, and pressing the playing track again stops
        // playback.
        Do("call MainMenu.Settings", "call MainMenu.ForestPlay");
        Assert.Equal("stop", Menu.forestb.GetComponent<Image>().sprite.name);
        Assert.Equal("forest", Menu.tracks.clip.name);
        Do("call MainMenu.EpicPlay");
        Assert.Equal("play", Menu.forestb.GetComponent<Image>().sprite.name);
        Assert.Equal("stop", Menu.epicb.GetComponent<Image>().sprite.name);
        Assert.True(Menu.tracks.isPlaying);
        Do("call MainMenu.EpicPlay");
        Assert.Equal("play", Menu.epicb.GetComponent<Image>().sprite.name);
        Assert.False(Menu.tracks.isPlaying);
    }

    [Fact]
    public void LanguageIsDetectedThenSwitched()
    {
        // The system language is read only when no language is stored yet. A Russian system stores
        // "RU", and entry 40 of the loaded language data must be the Russian text.
        Application.systemLanguage = SystemLanguage.Russian;
        Open(0);
        Assert.Equal("RU", Save.Request("Settings", "Lang"));
        var tr = Find<Translate1>();
        Assert.Equal("Ур.", tr.langdata[40]);
        string ruPlay = tr.play.text;
        Do("call Translate1.EnLang");
        Assert.Equal("EN", Save.Request("Settings", "Lang"));
        Assert.Equal("Play", tr.play.text);
        Assert.NotEqual(ruPlay, tr.play.text);
        Assert.Equal("Privacy Policy", tr.privacytext.text);
        Do("call Translate1.RuLang");
        Assert.Equal(ruPlay, tr.play.text);

        // After RuLang has stored "RU" explicitly, an English system language no longer overrides
        // it, so the Russian play label comes back on reopening.
        Application.systemLanguage = SystemLanguage.English;
        Open(0);
        Assert.Equal(ruPlay, Find<Translate1>().play.text);
    }

    [Fact]
    public void ResetProgress()
    {
        Open(0);
        // Non-default values are written first so the reset has something to undo: 3 bullets, 1
        // food, day 9 and one recruited person.
        Save.NonQuery("UPDATE Resources set Bullets='3', Food='1'");
        Save.NonQuery("UPDATE Progress set Value='9' WHERE Name='Day'");
        Save.NonQuery("INSERT INTO People (Name,Gun,Lvl,Skin) VALUES ('Ann','AK47','1','3')");
        Do("call MainMenu.ResetProgress");
        Assert.True(Menu.resetask.enabled);
        Do("call MainMenu.ResetYes");
        // After the reset the save holds 200 bullets, 10 food, day 1 and no rows in People, and
        // the confirmation panel replaces the question panel.
        Assert.Equal(new[] { "200", "10" }, Save.Query("SELECT Bullets, Food FROM Resources", 2));
        Assert.Equal("1", Value("Progress", "Day"));
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM People", 1)[0]);
        Assert.True(Menu.resetok.enabled && !Menu.resetask.enabled);
        Do("call MainMenu.ResetOk");
        Assert.False(Menu.resetok.enabled);
    }

    [Fact]
    public void LocalLeaderboardBestFirstAndClosing()
    {
        Open(0);
        // Rows are inserted out of order. The board sorts them on the last column, so 880, 120 and
        // 8 give High, Mid, Low. The top row shows position 1, its score and 7 as its head id.
        Save.NonQuery("INSERT INTO Records VALUES ('Low','3','2','5','1','8'),('High','7','10','90','2','880'),('Mid','5','4','30','0','120')");
        Do("call MainMenu.LdrBoard");
        Assert.True(Menu.leaders.enabled);
        var rows = GameObject.FindGameObjectsWithTag("Record").Select(r => r.GetComponent<Record>()).ToList();
        Assert.Equal(new[] { "High", "Mid", "Low" }, rows.Select(r => r.playername.text));
        Assert.Equal(new[] { "1", "880", "7" }, new[] { rows[0].pos.text, rows[0].score.text, rows[0].headid.ToString() });
        // Closing the board must destroy every spawned Record row, not only hide them, and show
        // the main panel again.
        Do("call MainMenu.LdrNo");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Record"));
        Assert.True(Menu.main.enabled);
    }

    [Fact]
    public void GlobalBoardAndAchievementsAnswerNotSignedIn()
    {
        Open(0);
        Save.NonQuery("INSERT INTO Records VALUES ('A','1','2','5','1','8')");
        Save.NonQuery("UPDATE Progress set Value='1' WHERE Name='Highscore'");
        Save.NonQuery("UPDATE Progress set Value='1' WHERE Name='Feedback'");
        // When the player is not signed in, both the global board and the achievements answer by
        // printing a message, and the stored Highscore stays as it was.
        Do("call MainMenu.LdrBoard", "call Ldrboard.LoadGlobal", "call Ldrboard.LoadAchs");
        Assert.Equal("1", Value("Progress", "Highscore"));
        Assert.Contains("leaderboard", output.ToString());
        Assert.Contains("achievements", output.ToString());
    }

    [Fact]
    public void HelpHasEightPagesWithArrows()
    {
        Open(0);
        var help = Find<HelpScript>();
        Do("call MainMenu.HelpOpen");
        Assert.Equal("Page: 1 of 8", help.pages.text);
        Assert.False(help.left.enabled);
        // Seven right scrolls move from page 1 to page 8. The left arrow is off on the first page
        // and the right arrow is off on the last.
        for (int i = 0; i < 7; i++) Do("call HelpScript.ScrollRight");
        Assert.Equal("Page: 8 of 8", help.pages.text);
        Assert.False(help.right.enabled);
        Do("call HelpScript.ScrollLeft");
        Assert.Equal("Page: 7 of 8", help.pages.text);
        Assert.True(help.right.enabled);
        Assert.False(string.IsNullOrEmpty(help.content8.text));
        Do("call MainMenu.HelpClose");
        Assert.False(Menu.help.enabled);
    }

    [Fact]
    public void ShopAnswersUnpaidAndOnlyAPaidPurchaseUnlocks()
    {
        Open(0);
        var shop = Find<Purchaser>();
        // Without a paid purchase, both buying and restoring print an "unpaid" answer and leave
        // Premium at "0" and the button visible.
        Do("call MainMenu.BillingOpen", "call Purchaser.BuyNoAds", "call Purchaser.RestorePurchases");
        Assert.Contains("unpaid", output.ToString());
        Assert.Equal("0", Value("Progress", "Premium"));
        Assert.True(shop.noadsbutton.activeSelf);

        // Only a processed purchase of the no-ads product sets Premium to "1". The stored flag
        // keeps the button hidden after the scene is opened again.
        shop.ProcessPurchase(new PurchaseEventArgs(new Product("com.norravo.zombieforest.noads")));
        Assert.Equal("1", Value("Progress", "Premium"));
        Assert.False(shop.noadsbutton.activeSelf);
        Assert.True(shop.sold.activeSelf);
        Open(0);
        Assert.False(Find<Purchaser>().noadsbutton.activeSelf);
    }

    [Fact]
    public void RatePromptAndItsThreeAnswers()
    {
        Open(0);
        // The rate prompt stays hidden until Highscore is "1".
        Assert.False(Menu.feedcanv.enabled);
        Save.NonQuery("UPDATE Progress set Value='1' WHERE Name='Highscore'");
        Open(0);
        Assert.True(Menu.feedcanv.enabled);
        // "Not now" only closes the prompt and leaves Feedback at "0", so the prompt can show
        // again later. "Yes" and "Never" both store "1", and "Yes" also prints the store address.
        Do("call MainMenu.FeedbackNotNow");
        Assert.False(Menu.feedcanv.enabled);
        Assert.Equal("0", Value("Progress", "Feedback"));
        Do("call MainMenu.FeedbackYes");
        Assert.Equal("1", Value("Progress", "Feedback"));
        Assert.Contains("market://details?id=com.norravo.zombieforest", output.ToString());
        Save.NonQuery("UPDATE Progress set Value='0' WHERE Name='Feedback'");
        Open(0);
        Do("call MainMenu.FeedbackNever");
        Assert.Equal("1", Value("Progress", "Feedback"));
    }

    [Fact]
    public void PlayerLevelFromKillsAndItsHelp()
    {
        Open(0);
        // The level is derived from Totalkilled: 1024 kills give level 5, and 64 kills give level
        // 1 with the bar filled to 6/7.
        Save.NonQuery("UPDATE Progress set Value='1024' WHERE Name='Totalkilled'");
        Open(0);
        Assert.Equal("5", Menu.levelcount.text);
        Save.NonQuery("UPDATE Progress set Value='64' WHERE Name='Totalkilled'");
        Open(0);
        Assert.Equal("1", Menu.levelcount.text);
        Assert.Equal(6f / 7, Menu.progress.fillAmount, 3);
        Do("call MainMenu.LevelHelpOpen");
        Assert.True(Menu.levelhelpcanv.enabled);
        Do("call MainMenu.LevelHelpClose");
        Assert.False(Menu.levelhelpcanv.enabled);
    }

    [Fact]
    public void ExternalLinksPrintTheirAddress()
    {
        Open(0);
        // Each link handler prints its address to the output, and the assert below checks that all
        // three appear there.
        Do("call MainMenu.VK", "call MainMenu.PrivacyOpen", "call MainMenu.B1ggerOpen", "call MainMenu.GetB1gger");
        Assert.True(Menu.b1ggercanv.enabled);
        foreach (var url in new[] { "http://vk.com/zforestgame", "http://privacy.example/", "market://details?id=com.norravo.b1gger" })
            Assert.Contains(url, output.ToString());
    }

    [Fact]
    public void ZombiesWalkTheMenuAndTheBackgroundScrolls()
    {
        Open(0);
        var start = Menu.zombie1.transform.localPosition.x;
        float bg = GameObject.Find("Background").transform.position.x;
        // After the wait, both the walking zombie and the background must have moved from their
        // starting x positions.
        Do("wait 20");
        Assert.NotEqual(start, Menu.zombie1.transform.localPosition.x);
        Assert.NotEqual(bg, GameObject.Find("Background").transform.position.x);
    }

    [Fact]
    public void KeyKWritesABlankScreenshot()
    {
        Open(0);
        Do("key k");
        // The screenshots folder must hold exactly one file after a single press of k. Its first
        // four bytes are compared with a fixed header.
        var shot = Directory.GetFiles(Path.Combine(Application.dataPath, "screenshots")).Single();
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot).Take(4));
    }

    [Fact]
    public void ShowListsANestedCanvasOnceInItsParentAndNotWhenItIsHidden()
    {
        Open(0);
        Build.Text("label", Build.Canvas("Inner", true, Menu.main.transform).transform, "hi");
        // Splitting on the label gives two parts only when it occurs exactly once, so a canvas
        // nested in the main panel is listed once, inside its parent.
        Assert.Equal(2, Player.ShowScene().Split("label: \"hi\"").Length);
        Menu.main.enabled = false;
        Assert.DoesNotContain("label", Player.ShowScene());
    }
}
