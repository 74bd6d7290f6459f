// Scene 1, character creation, the loading scenes and the save's rules.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CreateTests : GameTest
{
    CharCreate Creation { get { return Find<CharCreate>(); } }

    [Fact]
    public void LooksCycleBothWays()
    {
        // Five UpRight steps are checked on the head box's scale; StartGame then saves the chosen
        // head, body and legs into Player, and it only gets that far once a name is set, as the
        // next test shows.
        Open(1);
        for (int i = 0; i < 5; i++) Do("call CharCreate.UpRight");
        Assert.Equal(new Vector3(1.1f, 1.2f, 1), Creation.headbox.localScale);
        Do("call CharCreate.MidLeft", "call CharCreate.DownRight", "call CharCreate.DownRight", "set CharCreate.namefield Ann", "call CharCreate.StartGame");
        Assert.Equal(new[] { "6", "50", "3" }, Save.Query("SELECT Head, Body, Legs FROM Player", 3));
    }

    [Fact]
    public void RandomNameAndLooks()
    {
        // A random pick puts one of the Names entries into the name field; the first 1218 entries
        // are also checked to hold no duplicate.
        Open(1);
        Do("call CharCreate.RandomData");
        Assert.Contains(Creation.namefield.text, Find<Names>().NamesArray);
        Assert.Equal(1218, Find<Names>().NamesArray.Take(1218).Distinct().Count());
    }

    [Fact]
    public void StartNeedsANameThenWritesTheHeroAndHisGun()
    {
        // Without a name StartGame only shows the warning and stays in CharCreate; after WarningOK
        // and a name holding an apostrophe it moves to Loading and saves the name unchanged.
        Open(1);
        Do("call CharCreate.StartGame");
        Assert.True(Creation.warning.enabled);
        Assert.Equal("CharCreate", Engine.SceneName);
        Do("call CharCreate.WarningOK", "set CharCreate.namefield O'Neil", "call CharCreate.StartGame");
        Assert.Equal("Loading", Engine.SceneName);
        // The hero gets one of three guns at level 1, written both to Player and to Guns under
        // Owner 'Player'.
        var hero = Save.Query("SELECT Name, Gun, Lvl FROM Player", 3);
        Assert.Equal("O'Neil", hero[0]);
        Assert.Contains(hero[1], new[] { "Dragunov", "M21", "Remington" });
        Assert.Equal(new[] { hero[1], "1" }, Save.Query("SELECT Gun, Lvl FROM Guns WHERE Owner='Player'", 2));
    }

    [Fact]
    public void BackToTheMenuByButtonAndEscape()
    {
        // The button and the Escape key each lead to MainMenu; scene 1 is opened again between the
        // two checks.
        Open(1);
        Do("call CharCreate.BacktoMenu");
        Assert.Equal("MainMenu", Engine.SceneName);
        Open(1);
        Do("key Escape");
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void LabelsInTheSavedLanguage()
    {
        Open(0);
        Open(1);
        // With no language change the label reads in English; after Settings.Lang is set to RU and
        // the scene is reopened, it shows the RU row's column 17 plus a colon.
        Assert.Equal("Name:", Find<Translate2>().nametext.text);
        Save.UpdateDB("Settings", "Lang", "RU");
        Open(1);
        Assert.Equal(Save.Query("SELECT * FROM Language WHERE Lang='RU'", 18)[17] + ":", Find<Translate2>().nametext.text);
    }

    [Theory]
    [InlineData(3, "Scene1")]
    [InlineData(4, "Raid")]
    [InlineData(6, "MainMenu")]
    [InlineData(7, "Battle")]
    public void LoadingCountsToAHundredThenOpensItsTarget(int scene, string target)
    {
        // Each loading scene (3 to Scene1, 4 to Raid, 6 to MainMenu, 7 to Battle) is still open
        // 0.2 seconds in with a percent text, and by 1.2 seconds shows 100 % and has opened its
        // target; the same five prefs are set first in every case.
        foreach (var k in new[] { "bullets", "meds", "raidtime", "day", "beds" }) SetPref(k, 1);
        Open(scene);
        var percents = GameObject.Find("percents").GetComponent<UnityEngine.UI.Text>();
        Do("wait 0.2");
        Assert.Equal(Engine.SceneIndex, scene);
        Assert.EndsWith(" %", percents.text);
        Do("wait 1");
        Assert.Equal("100 %", percents.text);
        Assert.Equal(target, Engine.SceneName);
    }

    [Fact]
    public void SaveIsMadeOnFirstUseAndPadsItsAnswers()
    {
        var sql = Save;
        // Getting Save does not create zombieforest.db by itself; on the new save CheckID is true,
        // and it turns false once Player is emptied.
        Assert.False(File.Exists(Path.Combine(folder, "zombieforest.db")));
        Assert.True(sql.CheckID());
        // Query pads a short row with null and gives all nulls for a missing row; MassQuery gives
        // one value per row, then nulls up to the count asked, and all nulls when no row matches.
        Assert.Equal(new[] { "Block", "Wood", "600", null }, sql.Query("SELECT * FROM Defend WHERE Name='Block'", 4));
        Assert.Equal(new string[3], sql.Query("SELECT * FROM People WHERE rowid=5", 3));
        Assert.Equal(new[] { "0", null, null }, sql.MassQuery("SELECT Value FROM Progress WHERE Name='Killed'", 3));
        Assert.Equal(new string[2], sql.MassQuery("SELECT Gun FROM Guns", 2));
        sql.NonQuery("DELETE FROM Player");
        Assert.False(sql.CheckID());
    }

    [Fact]
    public void LanguageRowsHoldEveryTextTheCodeReads()
    {
        var sql = Save;
        foreach (var lang in new[] { "EN", "RU" })
        {
            // Asking for 131 columns shows each language row has 130, since column 130 comes back
            // null; columns 1 to 129 must hold text except the four excluded, and column 40 is the
            // level label.
            var row = sql.Query("SELECT * FROM Language WHERE Lang='" + lang + "'", 131);
            Assert.Null(row[130]);
            Assert.All(Enumerable.Range(1, 129).Except(new[] { 14, 115, 116, 119 }), i => Assert.False(string.IsNullOrEmpty(row[i])));
            Assert.Equal(lang == "EN" ? "Lvl" : "Ур.", row[40]);
            // Help rows have 19 columns with 1 to 18 filled, and Billing rows have 11 with 1 to 10
            // filled.
            var help = sql.Query("SELECT * FROM Help WHERE Lang='" + lang + "'", 20);
            var bill = sql.Query("SELECT * FROM Billing WHERE Lang='" + lang + "'", 12);
            Assert.True(help.Skip(1).Take(18).All(t => t != "" && t != null) && help[19] == null);
            Assert.True(bill.Skip(1).Take(10).All(t => t != "" && t != null) && bill[11] == null);
        }
    }
}
