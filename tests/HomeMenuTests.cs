// Scene 2, the rest phase's menus: build, survivors and their guns, trade, gun upgrades, the raid planner and timer,
// the rewarded video, pause, menu and quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test writes the rest-phase save with Rest, opens scene 2 and drives the menus through the
/// player's call, set, wait, press and key commands. It then checks the shown texts, the DaysTimer
/// counters and the save's tables.
/// </summary>
public class HomeMenuTests : GameTest
{
    /// <summary>
    /// These lookups run anew on every access, so after Open(2) reloads the scene they return the
    /// new scene's components, not the old ones.
    /// </summary>
    InGameUI UI { get { return Find<InGameUI>(); } }
    DaysTimer Days { get { return Find<DaysTimer>(); } }
    /// <summary>
    /// This is null while the warning canvas is hidden, so an Assert.Equal against a language line
    /// fails both when the wrong warning shows and when none shows.
    /// </summary>
    string Warning { get { return UI.warningcanv.enabled ? UI.warningtext.text : null; } }
    /// <summary>
    /// This indexes the scene's loaded language table, so warnings are compared to its entries
    /// rather than to spelled-out English.
    /// </summary>
    string Lang(int i) { return UI.langdata[i]; }

    // The rest phase after the first wave (Completed=1, Prenight=1): the hero Joe with his Dragunov, Ann (AK47 2) and
    // Bob (Glock 1), a spare M21 3, the free people and resources given.
    void Rest(int actions = 3, string resources = "Wood='100', Metal='100', Stone='100'", params string[] sql)
    {
        // The language is set before the scene opens so that Lang(i) and the literal English texts
        // asserted below agree.
        Save.NonQuery("UPDATE Settings set Lang='EN'");
        Save.NonQuery("UPDATE Player set Name='Joe', Head='4', Body='5', Legs='6', Gun='Dragunov', Lvl='1'");
        Save.NonQuery("INSERT INTO People VALUES ('Ann','AK47','2','5'),('Bob','Glock','1','7')");
        // Owner '0' marks a gun nobody holds. The M21 is the only spare, which the trade and
        // gun-change tests rely on.
        Save.NonQuery("INSERT INTO Guns VALUES ('Dragunov','1','Player'),('AK47','2','Ann'),('Glock','1','Bob'),('M21','3','0')");
        Save.NonQuery("UPDATE Progress set Value='1' WHERE Name IN ('Completed','Prenight')");
        // Actions is what the free people can still do: each build, trade, upgrade or raid spends
        // one. For example, Rest(2) with two builds leaves 0.
        Save.NonQuery("UPDATE Progress set Value='" + actions + "' WHERE Name='Actions'");
        // The argument is a raw SET clause, so a test can change any subset of columns. Columns it
        // omits keep the fresh save's values, such as 200 bullets and 10 food.
        Save.NonQuery("UPDATE Resources set " + resources);
        // Extra statements run after the defaults so that they can override them, for example by
        // deleting the spare gun.
        foreach (var s in sql) Save.NonQuery(s);
        Open(2);
        // The short wait lets the scene's start-up load the save into the UI before the test acts.
        Do("wait 0.1");
    }

    /// <summary>
    /// This reads the counter shown in the panel, not the save. Tests compare both when a value
    /// must reach the save.
    /// </summary>
    static string Count(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Query returns the first row's columns. The column count comes from the comma list, so "Wood,
    /// Metal" asks for 2.
    /// </summary>
    string[] Resources(string columns) { return Save.Query("SELECT " + columns + " FROM Resources", columns.Split(',').Length); }
    /// <summary>
    /// This reflects on the fields build1b to build12b and returns the numbers of the enabled
    /// buttons, which are what the menu currently offers.
    /// </summary>
    int[] OpenBuildButtons() { return Enumerable.Range(1, 12).Where(i => ((Button)typeof(InGameUI).GetField("build" + i + "b").GetValue(UI)).enabled).ToArray(); }
    T[] Tiles<T>(string tag) { return GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<T>()).ToArray(); }

    [Fact]
    public void BuildMenuCountsWhatStandsAndOpensWhatIsAffordableWithAFreePerson()
    {
        // There are two actions and 10 wood, metal and food, with two beds and one trap already
        // standing. Only buttons 3 and 4 open, and each label shows its building's count.
        Rest(2, "Wood='10', Metal='10', Food='10'", "UPDATE Buildings set SingleBed='2', AnimalTrap='1'");
        Do("call InGameUI.BuildOpen");
        var menu = Find<BuildMenu>();
        Assert.True(UI.build.enabled);
        Assert.Equal(new[] { "Single bed (2)", "Crafting tools (0)", "Animal trap (1)", "Water filter (0)" },
            new[] { menu.build1.text, menu.build2.text, menu.build3.text, menu.build4.text });
        Assert.Equal("Build", menu.build12b.text);
        Assert.Equal(new[] { 3, 4 }, OpenBuildButtons());
        Do("call InGameUI.Build3Button", "call InGameUI.Build4Button");
        // From 10 each, trap plus filter leave wood 8, food 8 and metal 3, so together they cost 2
        // wood, 2 food and 7 metal.
        Assert.Equal(new[] { "8", "8", "3" }, new[] { Count("WoodCount"), Count("FoodCount"), Count("MetalCount") });
        Assert.Equal(0, Days.actions);
        // Both actions are spent, so every button closes even though some resources remain.
        Assert.Empty(OpenBuildButtons());
        Do("call InGameUI.BuildClose");
        Assert.False(UI.build.enabled);
    }

    [Fact]
    public void BedToolsTrapAndFilterTakeCostAndPersonRunTheirTimersAndComplete()
    {
        Rest(5);
        Do("call InGameUI.BuildOpen", "call InGameUI.Build1Button", "call InGameUI.Build2Button", "call InGameUI.Build3Button", "call InGameUI.Build4Button");
        // Four builds from 100 wood, 100 metal and the save's 10 food take 20 wood, 25 metal and 2
        // food. Actions drop from 5 to 1, and four tasks are stacked.
        Assert.Equal(new[] { "80", "75", "8" }, new[] { Count("WoodCount"), Count("MetalCount"), Count("FoodCount") });
        Assert.Equal(new[] { 1, 4 }, new[] { Days.actions, Days.stack });
        // The spent actions are written to Progress at once, not only kept in DaysTimer.
        Assert.Equal("1", Value("Progress", "Actions"));
        Assert.True(UI.slider2.activeSelf);
        // Right after starting, the timer shows 1 min 59 sec, so the two 60-second waits fall on
        // either side of the builds' end.
        Assert.Equal("1 min 59 sec", UI.slider2.GetComponent<Timer>().counter.text);
        Do("wait 60");
        // Halfway through, the bed is still 0: a building is written only when its timer ends.
        Assert.Equal("0", Save.Request("Buildings", "SingleBed"));
        Do("wait 60");
        // Buildings has four columns, and each is now 1.
        Assert.Equal(new[] { "1", "1", "1", "1" }, Save.Query("SELECT * FROM Buildings", 4));
        Assert.Equal("Single bed (1)", Find<BuildMenu>().build1.text);
        Assert.Equal("3/4", Find<DataLoad>().brains.text);
        Assert.Equal(0, Days.stack);
        // Finished timers hide their sliders, and the stack returns to 0.
        Assert.False(UI.slider1.activeSelf || UI.slider4.activeSelf);

        // With the tools already built, their button now warns and takes neither wood nor an
        // action.
        Do("call InGameUI.Build2Button");
        Assert.Equal(Lang(128), Warning);
        Assert.Equal(new[] { "80", "1" }, new[] { Count("WoodCount"), Days.actions.ToString() });
    }

    [Fact]
    public void BarricadesAreSetInTheSaveAndTheScene()
    {
        Rest(3, "Wood='100', Metal='100', Stone='100'");
        // Each entry holds a button, the block type it writes and that type's health. Wood comes
        // last, so a weaker barricade also replaces a stronger one.
        foreach (var (button, type, health) in new[] { ("Build6Button", "Stone", 1200), ("Build7Button", "Iron", 1800), ("Build5Button", "Wood", 600) })
        {
            // SkipBuild ends the build at once, going through the ad shown in the ad test.
            Do("call InGameUI." + button, "call Timer.SkipBuild");
            Assert.Equal(new[] { type, health.ToString() }, Save.Query("SELECT Type, Health FROM Defend WHERE Name='Block'", 2));
            // Assert.Single shows that each build replaces the one block rather than adding
            // another.
            var block = Assert.Single(GameObject.FindGameObjectsWithTag("Block")).GetComponent<BlockScript>();
            Assert.Equal((type, health), (block.type, block.curhealth));
        }
        // Stone, iron and wood together cost 40 wood, 44 metal and 36 stone from 100 each, and
        // they use all three actions.
        Assert.Equal(new[] { "60", "56", "64" }, new[] { Count("WoodCount"), Count("MetalCount"), Count("StoneCount") });
        Assert.Equal(0, Days.actions);
    }

    [Fact]
    public void SpikesAndTheSawAreSetInTheSaveAndTheScene()
    {
        Rest(3, "Wood='100', Metal='100'");
        // Pin types '1' to '3' carry healths 600, 1200 and 1800, the same steps as the block
        // types.
        foreach (var (button, type, health) in new[] { ("Build9Button", "2", 1200), ("Build10Button", "3", 1800), ("Build8Button", "1", 600) })
        {
            Do("call InGameUI." + button, "call Timer.SkipBuild");
            Assert.Equal(new[] { type, health.ToString() }, Save.Query("SELECT Type, Health FROM Defend WHERE Name='Pin'", 2));
            var pins = Assert.Single(GameObject.FindGameObjectsWithTag("Pins")).GetComponent<PinsScript>();
            Assert.Equal((type, health), (pins.type, pins.curhealth));
        }
        // The three spike builds cost 17 wood and 84 metal in total.
        Assert.Equal(new[] { "83", "16" }, new[] { Count("WoodCount"), Count("MetalCount") });
    }

    [Fact]
    public void BulletsNeedTheCraftingToolsThenAdd50And100()
    {
        Rest(4);
        // Without crafting tools, the bullets button warns and spends neither an action nor wood.
        Do("call InGameUI.Build11Button");
        Assert.Equal(Lang(121), Warning);
        Assert.Equal((4, "100"), (Days.actions, Count("WoodCount")));
        // After the warning closes, the tools are built during the 120-second wait, and then both
        // bullet buttons are taken together.
        Do("call InGameUI.WarningClose", "call InGameUI.Build2Button", "wait 120", "call InGameUI.Build11Button", "call InGameUI.Build12Button");
        // Tools plus both bullet crafts cost 22 wood and 89 metal from 100 each.
        Assert.Equal(new[] { "78", "11" }, new[] { Count("WoodCount"), Count("MetalCount") });
        Do("wait 120");
        // The save's 200 bullets plus 50 and 100 make 350, both shown and saved.
        Assert.Equal("350", Count("BulletsCount"));
        Assert.Equal("350", Resources("Bullets")[0]);
        // Four actions minus the tools and the two crafts leave one, and the finished timers empty
        // the stack.
        Assert.Equal((1, 0), (Days.actions, Days.stack));
    }

    [Fact]
    public void AnAdFinishesABuildATradeOrAnUpgradeAtOnceButPremiumPlayersSeeNone()
    {
        Rest();
        // The player script refuses to set the premium flag or to write the save directly, so a
        // test can only reach the ad path through the UI.
        Assert.Throws<ArgumentException>(() => Do("set InGameUI.premium true"));
        Assert.Throws<ArgumentException>(() => Do("call SQL.UpdateDB Progress Value 1"));
        Do("call InGameUI.Build1Button", "call Timer.SkipBuild");
        Assert.Equal("1", Save.Request("Buildings", "SingleBed"));
        // ClearCountList after the resource is chosen rebuilds the count options, and then
        // Ready4Change prices the deal.
        Do("call InGameUI.ChangeOpen", "set ChangeMenu.resname Wood", "call ChangeMenu.ClearCountList", "set ChangeMenu.otherres Metal", "call ChangeMenu.Ready4Change");
        // The change button is fired through its onClick, as a tap would fire it.
        Find<ChangeMenu>().changebutton.onClick.Invoke();
        Do("call ChangeTimer.SkipChange");
        Assert.Equal(new[] { "83", "98" }, Resources("Wood, Metal"));
        Do("call InGameUI.GunsOpen", "call GunsMenu.UpgradeGun", "call GunsTimer.SkipGunUpgrade");
        Assert.Equal("2", Save.Request("Player", "Lvl"));
        // Each of the three skips prints "Ad: video shown" once. Splitting on that text yields one
        // more piece than there are matches.
        Assert.Equal(3, output.ToString().Split("Ad: video shown").Length - 1);
        // All three actions are used, and the skips leave no task stacked.
        Assert.Equal((0, 0), (Days.actions, Days.stack));

        Open(0);
        // The no-ads product is bought in scene 0, and its effect holds after scene 2 reopens.
        Find<Purchaser>().ProcessPurchase(new PurchaseEventArgs(new Product("com.norravo.zombieforest.noads")));
        // One action is restored so that the filter can still be built.
        Save.NonQuery("UPDATE Progress set Value='1' WHERE Name='Actions'");
        Open(2);
        Do("wait 0.1", "call InGameUI.Build4Button", "call Timer.SkipBuild");
        // Now the skip shows no ad and does not finish the build: the filter is still 0 right
        // after it.
        Assert.Equal("0", Save.Request("Buildings", "WaterFilter"));
        Do("wait 2");
        // After two seconds the filter is 1, while the ad count stays at 3.
        Assert.Equal("1", Save.Request("Buildings", "WaterFilter"));
        Assert.Equal(3, output.ToString().Split("Ad: video shown").Length - 1);
    }

    [Fact]
    public void SurvivorsListTheHeroThenEachSurvivor()
    {
        Rest();
        Do("call InGameUI.SurvsOpen");
        Assert.True(UI.survs.enabled);
        var tiles = Tiles<SurvsMenu>("Survtile");
        // The hero comes first, followed by the People rows in the order they were inserted.
        Assert.Equal(new[] { "Joe Dragunov Lvl 1", "Ann AK47 Lvl 2", "Bob Glock Lvl 1" }, tiles.Select(t => t.survname.text + " " + t.gun.text + " " + t.gunlvl.text));
        // The second tile is Ann's, and its button offers to change her gun.
        Assert.Equal(new[] { "Head", "Change gun" }, new[] { tiles[1].headicon.sprite.name, tiles[1].btext.text });
        Do("call InGameUI.SurvsClose");
        // Closing the menu destroys the tiles rather than hiding them.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Survtile"));
    }

    [Fact]
    public void GunsSwapBetweenSurvivorsAndTheHeroWhoTakesOnlySniperRifles()
    {
        Rest();
        Do("call InGameUI.SurvsOpen", "call SurvsMenu.ChangeGun");
        var canvas = GameObject.Find("ChangeGunCanvas").GetComponent<Canvas>();
        Assert.True(canvas.enabled);
        var items = Tiles<Gunitem>("Gunitem");
        // Only the unowned M21, shown with owner "---", can be picked. Guns held by survivors have
        // their button disabled in the hero's list.
        Assert.Equal(new[] { "AK47 Ann False", "Glock Bob False", "M21 --- True" }, items.Select(i => i.gunname.text + " " + i.gunowner.text + " " + i.cgbutton.enabled));
        // The wait lets the scene replace the hero object with one that carries the PM21
        // component.
        Do("call Gunitem#3.GunChangeButton", "wait 0.1");
        Assert.Equal(new[] { "M21", "3" }, Save.Query("SELECT Gun, Lvl FROM Player", 2));
        // The Dragunov becomes a spare with owner '0', and the M21 is now owned by 'Player'. The
        // hero takes the M21's level 3.
        Assert.Equal(new[] { "0", "Player" }, new[] { Save.Query("SELECT Owner FROM Guns WHERE Gun='Dragunov'", 1)[0], Save.Query("SELECT Owner FROM Guns WHERE Gun='M21'", 1)[0] });
        Assert.NotNull(Assert.Single(GameObject.FindGameObjectsWithTag("Player")).GetComponent<PM21>());
        Assert.False(canvas.enabled);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Gunitem"));
        // After the swap, the canvas and items are gone, but the three survivor tiles remain.
        Assert.Equal(3, Tiles<SurvsMenu>("Survtile").Length);

        Do("call SurvsMenu#2.ChangeGun");
        items = Tiles<Gunitem>("Gunitem");
        // In Ann's list, the hero's gun under owner Player cannot be taken.
        Assert.False(items.Single(i => i.gunowner.text == "Player").cgbutton.enabled);
        Do("call Gunitem#2.GunChangeButton");
        // Ann gets Bob's Glock and Bob gets her AK47, and each gun keeps its own level in People
        // and Guns alike.
        Assert.Equal(new[] { "Glock", "1" }, Save.Query("SELECT Gun, Lvl FROM People WHERE Name='Ann'", 2));
        Assert.Equal(new[] { "AK47", "2" }, Save.Query("SELECT Gun, Lvl FROM People WHERE Name='Bob'", 2));
        Assert.Equal(new[] { "Bob", "Ann" }, new[] { Save.Query("SELECT Owner FROM Guns WHERE Gun='AK47'", 1)[0], Save.Query("SELECT Owner FROM Guns WHERE Gun='Glock'", 1)[0] });
    }

    [Fact]
    public void TradeAResourceThenASpareGunThroughTheTimer()
    {
        Rest(3, "Wood='100', Metal='100', Bullets='200'");
        var menu = Find<ChangeMenu>();
        // Selling 20 wood for metal is quoted at 10, a two-to-one rate.
        Do("call InGameUI.ChangeOpen", "set ChangeMenu.resname Wood", "call ChangeMenu.ClearCountList", "set ChangeMenu.rescount 20",
            "set ChangeMenu.otherres Metal", "call ChangeMenu.Ready4Change");
        Assert.Equal("10", menu.totalcount.text);
        Assert.True(menu.changebutton.enabled);
        menu.changebutton.onClick.Invoke();
        Do("wait 1");
        // One second in, the wood is gone, one action is spent and one task is stacked. The metal
        // arrives only when the timer ends.
        Assert.Equal(("80", 2, 1), (Count("WoodCount"), Days.actions, Days.stack));
        Assert.True(UI.changeslider.activeSelf);
        Do("wait 119");
        // At 120 seconds, metal rises by the quoted 10 to 110.
        Assert.Equal(new[] { "80", "110" }, Resources("Wood, Metal"));
        // Completion resets the resource dropdown to Food.
        Assert.Equal(("Food", 0), (menu.resname.captionText.text, Days.stack));

        Do("set ChangeMenu.rescount 20", "set ChangeMenu.resname Guns", "call ChangeMenu.ClearCountList",
            "set ChangeMenu.otherres Bullets", "call ChangeMenu.Ready4Change");
        // For guns, the count list holds the spares: only the M21 at level 3, quoted at 99
        // bullets.
        Assert.Equal(new[] { "M21 lvl 3" }, menu.rescount.options.Select(o => o.text));
        Assert.Equal("99", menu.totalcount.text);
        menu.changebutton.onClick.Invoke();
        // The gun leaves the save as soon as the trade starts, and the bullets come with the
        // timer: 200 + 99 = 299.
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM Guns WHERE Owner='0'", 1)[0]);
        Do("wait 120");
        Assert.Equal(new[] { "299" }, Resources("Bullets"));
    }

    [Fact]
    public void TradeAndUpgradeCloseWithoutTheGoodsASpareGunOrAFreePerson()
    {
        // The save has one action, 10 food and 15 wood, and the spare gun is deleted.
        Rest(1, "Food='10', Wood='15', Metal='100'", "DELETE FROM Guns WHERE Owner='0'");
        var menu = Find<ChangeMenu>();
        Do("call InGameUI.ChangeOpen", "set ChangeMenu.rescount 20", "call ChangeMenu.Ready4Change");
        // The menu's starting resource cannot supply 20 here, so the change button stays off.
        Assert.False(menu.changebutton.enabled);
        Do("set ChangeMenu.resname Guns", "call ChangeMenu.ClearCountList");
        // With no spare gun, the guns list is empty and its caption is blank.
        Assert.Equal("", menu.rescount.captionText.text);
        Assert.False(menu.changebutton.enabled);
        Do("call InGameUI.GunsOpen", "set GunsMenu.gunsdrop 1", "call GunsMenu.ChangeGun");
        // Index 1 is the AK47 at level 2, whose upgrade costs 16 wood (see the upgrade test), and
        // only 15 wood is on hand.
        Assert.False(Find<GunsMenu>().upgradegun.enabled);
        Do("set GunsMenu.gunsdrop 2", "call GunsMenu.ChangeGun");
        // Index 2, the Glock at level 1, is affordable.
        Assert.True(Find<GunsMenu>().upgradegun.enabled);
        // Building the filter spends the only action, so afterwards neither a 5-unit trade nor the
        // upgrade is allowed.
        Do("call InGameUI.Build4Button", "call InGameUI.ChangeOpen", "set ChangeMenu.rescount 5", "call ChangeMenu.Ready4Change");
        Assert.False(menu.changebutton.enabled);
        Do("call InGameUI.GunsOpen");
        Assert.False(Find<GunsMenu>().upgradegun.enabled);
    }

    [Fact]
    public void UpgradeShowsTheGunNowAndNextItsCostAndRaisesItsLevel()
    {
        Rest();
        var guns = Find<GunsMenu>();
        Do("call InGameUI.GunsOpen");
        // The dropdown lists every gun in the save, starting with the hero's Dragunov.
        Assert.Equal(new[] { "Dragunov Lvl 1", "AK47 Lvl 2", "Glock Lvl 1", "M21 Lvl 3" }, guns.gunsdrop.options.Select(o => o.text));
        Do("set GunsMenu.gunsdrop 1", "call GunsMenu.ChangeGun");
        // For the AK47 at level 2, range rises by 40 and damage by 2 from level 2 to level 3, and
        // the upgrade costs 16 wood and 20 metal.
        Assert.Equal(new[] { "Level: 2", "Range: 840", "Damage: 57", "Level: 3", "Range: 880", "Damage: 59", "16", "20" },
            new[] { guns.lvl1, guns.range1, guns.damage1, guns.lvl2, guns.range2, guns.damage2, guns.wood, guns.metal }.Select(t => t.text));
        Assert.Equal("gun_ak47", guns.gunpic1.sprite.name);
        Assert.True(guns.upgradegun.enabled);
        Do("call GunsMenu.UpgradeGun");
        // The costs are taken at once: 100 − 16 = 84 wood and 100 − 20 = 80 metal.
        Assert.Equal(new[] { "84", "80" }, Resources("Wood, Metal"));
        Assert.Equal((2, 1), (Days.actions, Days.stack));
        Do("wait 120");
        // The new level is written both to Guns and to Ann's People row, so the two stay in step.
        Assert.Equal("3", Save.Query("SELECT Lvl FROM Guns WHERE Owner='Ann'", 1)[0]);
        Assert.Equal("3", Save.Query("SELECT Lvl FROM People WHERE Name='Ann'", 1)[0]);
        Assert.Equal("AK47 Lvl 3", guns.gunsdrop.captionText.text);
        Assert.False(UI.gunsslider.activeSelf);
    }

    [Fact]
    public void RaidPlannedWithSuppliesHoursAndPartyThenStarted()
    {
        Rest(3, "Bullets='200', Med='10'");
        var raid = Find<RaidMenu>();
        Do("call InGameUI.RaidOpen");
        // The planner opens with no bullets or meds taken and 2 hours chosen.
        Assert.Equal(("0", "0", true), (raid.bcount.text, raid.mcount.text, raid.h2check.isOn));
        Do("press BulletsPlus", "wait 1", "release BulletsPlus");
        int held = int.Parse(raid.bcount.text);
        // Holding repeats the plus step. The test only requires more than 100 ending in 1, leaving
        // the repeat rate free.
        Assert.True(held > 100 && held % 10 == 1);
        Do("call RaidMenu.BulletsMinus10", "call RaidMenu.BulletsMinus", "call RaidMenu.MedsPlus10", "call RaidMenu.MedsPlus", "call RaidMenu.MedsMinus");
        // Minus 10 and minus 1 remove 11 bullets. For meds, +10 then +1 stop at the 10 on hand,
        // and −1 leaves 9.
        Assert.Equal((held - 11, "9"), (int.Parse(raid.bcount.text), raid.mcount.text));
        Do("set RaidMenu.h6check true", "call RaidMenu.H6On");
        // The hour toggles act as one group: choosing 6 clears 2 and 4.
        Assert.False(raid.h2check.isOn || raid.h4check.isOn);

        Do("call RaidMenu.RaidChooseOpen");
        Assert.Equal("You can take 2 with you.", raid.rcinfo.text);
        Assert.Equal(new[] { "Ann", "Bob" }, Tiles<Raiditem2>("Raiditem2").Select(t => t.gunowner.text));
        // Without #n the first tile, Ann's, is ticked.
        Do("set Raiditem2.survcheck true", "call RaidMenu.MakeRaidChoose");
        Assert.False(raid.raidchcanv.enabled);
        Assert.Equal("Ann AK47 2", string.Join(" ", Tiles<Raiditem1>("Raiditem1").Select(t => t.gunowner.text + " " + t.gunname.text + " " + t.gunlvl.text)));

        int bullets = int.Parse(raid.bcount.text);
        // Starting moves Ann and her gun from People and Guns into Raidpeople and Raidguns. It
        // takes the carried supplies from stock and passes the plan to the raid scene through
        // PlayerPrefs.
        Do("call RaidMenu.RaidStart");
        Assert.Equal("LoadingRaid", Engine.SceneName);
        Assert.Equal(new[] { "Ann", "AK47" }, Save.Query("SELECT Name, Gun FROM Raidpeople", 2));
        Assert.Equal(new[] { "AK47", "Ann" }, Save.Query("SELECT Gun, Owner FROM Raidguns", 2));
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM People WHERE Name='Ann'", 1)[0]);
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM Guns WHERE Owner='Ann'", 1)[0]);
        // What stays home is 200 minus the carried bullets, and 10 − 9 = 1 med.
        Assert.Equal(new[] { (200 - bullets).ToString(), "1" }, Resources("Bullets, Med"));
        // Raidtime is reset to 0, and one of the three actions is spent.
        Assert.Equal(new[] { "0", "2" }, new[] { Value("Progress", "Raidtime"), Value("Progress", "Actions") });
        // The prefs carry the bullets, 9 meds, 6 hours, day 1 and 0 beds.
        Assert.Equal(new[] { bullets.ToString(), "9", "6", "1", "0" }, new[] { "bullets", "meds", "raidtime", "day", "beds" }.Select(Pref));
    }

    [Fact]
    public void RaidRefusalsEachWarn()
    {
        // Raidtime starts at 2 with one action and enough supplies.
        Rest(1, "Bullets='200', Med='10', Wood='100', Metal='100'", "UPDATE Progress set Value='2' WHERE Name='Raidtime'");
        var raid = Find<RaidMenu>();
        Do("call InGameUI.RaidOpen", "call RaidMenu.RaidStart");
        // Starting with nothing taken gives the first warning.
        Assert.Equal(Lang(114), Warning);
        Do("call RaidMenu.BulletsPlus", "call RaidMenu.MedsPlus", "call RaidMenu.RaidStart");
        // With one bullet and one med but no party, the start is refused with another warning.
        Assert.Equal(Lang(113), Warning);
        Do("call RaidMenu.RaidChooseOpen", "set Raiditem2#1.survcheck true", "set Raiditem2#2.survcheck true", "call RaidMenu.MakeRaidChoose");
        Assert.Equal("You can take 1 with you.", raid.rcinfo.text);
        // Ticking two while only one may go is refused, and the chooser stays open.
        Assert.Equal(Lang(111), Warning);
        Assert.True(raid.raidchcanv.enabled);
        Do("set Raiditem2#2.survcheck false", "call RaidMenu.MakeRaidChoose", "set RaidMenu.h2check false", "call RaidMenu.RaidStart");
        // Unticking the 2-hour check leaves no hours chosen.
        Assert.Equal(Lang(112), Warning);
        Do("set RaidMenu.h4check true", "call RaidMenu.H4On", "call RaidMenu.RaidStart");
        // Four hours is refused with the saved Raidtime, 2, appended to the warning.
        Assert.Equal(Lang(129) + " 2", Warning);
        Do("set RaidMenu.h2check true", "call RaidMenu.H2On", "call InGameUI.Build4Button", "call RaidMenu.RaidStart");
        Assert.Equal("You cannot go to the raid till you complete all your tasks", Warning);
        // While a build runs, the raid is refused, and the scene, the two people, Raidtime and the
        // bullets are untouched.
        Assert.Equal(("Scene1", "2"), (Engine.SceneName, Save.Query("SELECT COUNT(*) FROM People", 1)[0]));
        Assert.Equal(("2", "200"), (Value("Progress", "Raidtime"), Resources("Bullets")[0]));
    }

    [Fact]
    public void ATimedRaidsReturningPartyFindsMedkits()
    {
        Rest();
        // Four raiders with level-3 guns are waiting to return.
        Save.NonQuery("INSERT INTO Raidpeople VALUES ('Cy','AK47','3','2'),('Di','M16','3','3'),('Ed','MP5','3','4'),('Flo','AK47','3','5')");
        // The RaidTimer is assembled by hand: each public Text field gets a text reading 0, and
        // the other fields are wired to the scene's components.
        var timer = Build.Obj("RaidTimer", null, typeof(RaidTimer)).GetComponent<RaidTimer>();
        foreach (var f in typeof(RaidTimer).GetFields().Where(f => f.FieldType == typeof(Text))) f.SetValue(timer, Build.Text(f.Name, null, "0"));
        (timer.slider, timer.sql, timer.locale, timer.dataload, timer.raidmenu) =
            (Build.Widget<Slider>("slider", null), Find<SQL>(), Find<Translate3>(), Find<DataLoad>(), Find<RaidMenu>());
        (timer.completecanv, timer.raidcanv, timer.mybullets, timer.mymeds, timer.koeff) = (Build.Canvas("done", false), Build.Canvas("raid", true), 100000, 1000, 1);
        timer.gameObject.SetActive(true);
        // SkipRaid ends the raid at once, opening the done canvas with a nonzero medkit find.
        Do("wait 0.1", "call RaidTimer.SkipRaid");
        Assert.True(timer.completecanv.enabled);
        Assert.NotEqual("0", timer.fmeds.text);
    }

    [Fact]
    public void RewardedVideoAddsSuppliesAfterTheNightBegins()
    {
        // Prenight is 0, so the base opens with the night already begun and the award button
        // offered.
        Rest(3, "Food='20', Water='20'", "UPDATE Progress set Value='0' WHERE Name='Prenight'");
        Assert.True(UI.awardbutton.activeSelf);
        // The event popup shown on entering is closed before the award warning is opened.
        Do("call DaysTimer.EventClose", "call InGameUI.AwardWarning");
        Assert.True(UI.awardwcanv.enabled);
        int bullets = int.Parse(Count("BulletsCount")), wood = int.Parse(Count("WoodCount"));
        Do("call InGameUI.AwardYes");
        Assert.Contains("Ad: rewardedVideo shown", output.ToString());
        Assert.True(UI.awardyescanv.enabled && !UI.awardwcanv.enabled);
        Assert.Equal("Your reward", UI.atitletext.text);
        // The bullet reward lies between 10 and 49, and the shown counters and the save both grow
        // by the amounts in the popup.
        Assert.InRange(int.Parse(UI.abulletstext.text), 10, 49);
        Assert.Equal(bullets + int.Parse(UI.abulletstext.text), int.Parse(Count("BulletsCount")));
        Assert.Equal(wood + int.Parse(UI.awoodtext.text), int.Parse(Count("WoodCount")));
        Assert.Equal(new[] { Count("BulletsCount"), Count("WoodCount") }, Resources("Bullets, Wood"));
        // The award button hides once it has been used.
        Assert.False(UI.awardbutton.activeSelf);
        Do("call InGameUI.AwardClose");
        Assert.False(UI.awardyescanv.enabled);
    }

    [Fact]
    public void PauseSwitchesMusicAndSoundAndTheSaveKeepsThem()
    {
        Rest();
        Do("key Escape");
        // Escape pauses the game: the time scale becomes 0 and the top panel is hidden.
        Assert.True(UI.pause.enabled && !UI.toppanel.enabled);
        Assert.Equal((0f, "Music: On", "Sounds: On"), (Time.timeScale, UI.musictext.text, UI.soundtext.text));
        Do("call InGameUI.MusicSwitch", "call InGameUI.SoundSwitch");
        // Switching writes 0 to both Settings columns and turns the AudioListener off.
        Assert.Equal(new[] { "0", "0" }, new[] { Save.Request("Settings", "Music"), Save.Request("Settings", "Sounds") });
        Assert.False(UI.GetComponent<AudioListener>().enabled);
        Assert.Equal(("Music: Off", "Sounds: Off"), (UI.musictext.text, UI.soundtext.text));
        Do("call InGameUI.PauseMenuExit");
        // Leaving the pause restores the time scale to 1 and shows the panel again.
        Assert.True(!UI.pause.enabled && UI.toppanel.enabled && Time.timeScale == 1);

        Open(2);
        // A reopened scene reads the saved settings, so sound stays off.
        Assert.False(UI.GetComponent<AudioListener>().enabled);
        Do("key Escape", "call InGameUI.MusicSwitch");
        // Turning music back on writes 1 and leaves sounds off.
        Assert.Equal(("Music: On", "Sounds: Off", "1"), (UI.musictext.text, UI.soundtext.text, Save.Request("Settings", "Music")));
    }

    [Fact]
    public void BackToTheMenuAndQuit()
    {
        Rest();
        Do("key Escape", "call InGameUI.MainMenu");
        // The main-menu button restores the time scale to 1 and goes through the loading scene,
        // which reaches MainMenu within 2 seconds.
        Assert.Equal(("LoadingMain", 1f), (Engine.SceneName, Time.timeScale));
        Do("wait 2");
        Assert.Equal("MainMenu", Engine.SceneName);

        Open(2);
        Do("key Escape", "call InGameUI.Quit");
        Assert.True(UI.quitcanv.enabled);
        Do("call InGameUI.QuitNo");
        // Declining closes the dialog and requests no quit.
        Assert.False(UI.quitcanv.enabled || Engine.QuitRequested);
        Do("call InGameUI.Quit", "call InGameUI.QuitYes");
        Assert.True(Engine.QuitRequested);
    }
}
