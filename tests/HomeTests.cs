// Scene 2, the home base: entering it, the wave, the rest phase, the speed and the game's end. Each test writes a
// save as the game leaves it, opens the base and plays.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a save from scene 0 with Saved or JustCleared, opens scene 2 (whose name reads
/// Scene1) and advances game time with waits. Until polls where randomness makes the timing loose.
/// </summary>
public class HomeTests : GameTest
{
    DataLoad Load { get { return Find<DataLoad>(); } }
    DaysTimer Days { get { return Find<DaysTimer>(); } }
    InGameUI UI { get { return Find<InGameUI>(); } }
    string[] Lang { get { return Find<Translate3>().langdata; } }
    static string Count(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
    static T[] All<T>() where T : UnityEngine.Object { return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T)); }
    /// <summary>
    /// The GameOver component is found through its canvas object's name.
    /// </summary>
    GameOver Over { get { return GameObject.Find("GameOverCanvas").GetComponent<GameOver>(); } }

    // A save as the game leaves it: the menu has chosen the language, the hero has his gun, the people theirs.
    void Saved(string hero = "Dragunov", int day = 1, bool rest = false, params string[] people)
    {
        // Scene 0 is opened first, and the save rows below are then rewritten before scene 2
        // opens.
        Open(0);
        Save.NonQuery("UPDATE Player set Name='Hero', Head='3', Body='4', Legs='5', Gun='" + hero + "', Lvl='1'");
        // The hero's gun gets its own Guns row, owned by 'Player'.
        Save.NonQuery("INSERT INTO Guns VALUES ('" + hero + "','1','Player')");
        Save.NonQuery("UPDATE Progress set Value='" + day + "' WHERE Name='Day'");
        if (rest)
        {
            Save.NonQuery("UPDATE Progress set Value='1' WHERE Name='Completed'");
            Save.NonQuery("UPDATE Progress set Value='1' WHERE Name='Prenight'");
            // In the rest phase the hero and each person are one free action each, so two people
            // give 3.
            Save.NonQuery("UPDATE Progress set Value='" + (people.Length + 1) + "' WHERE Name='Actions'");
        }
        foreach (var p in people)
        {
            // Each person is given as "Name:Gun", and that gun gets a level-1 Guns row owned by
            // the name.
            var w = p.Split(':');
            Save.NonQuery("INSERT INTO People VALUES ('" + w[0] + "','" + w[1] + "','1','7')");
            Save.NonQuery("INSERT INTO Guns VALUES ('" + w[1] + "','1','" + w[0] + "')");
        }
    }

    // The save at the moment a wave has been cleared, before the rest phase has begun.
    void JustCleared(params string[] people)
    {
        // Setting Completed to 1 while Prenight stays 0 makes the base open at the start of the
        // rest phase, so the end-of-wave accounting runs on entry.
        Saved("Dragunov", 1, false, people);
        Save.NonQuery("UPDATE Progress set Value='1' WHERE Name='Completed'");
    }

    void Until(Func<bool> done, float seconds, string what, Func<string> state = null)
    {
        // Time.time is game time, which the waits advance.
        float end = Time.time + seconds;
        while (!done())
        {
            // The call fails on timeout or as soon as the scene is no longer Scene1. The optional
            // state text is appended to the message.
            if (Time.time > end || Engine.SceneName != "Scene1") throw new Xunit.Sdk.XunitException("not seen within " + seconds + " s: " + what + (state == null ? "" : state()));
            // Steps of 0.1 seconds bound how far the game runs past the moment done becomes true.
            Do("wait 0.1");
        }
    }

    /// <summary>
    /// The rest phase counts as reached only when DaysTimer is on, no enemy is left and the skip
    /// button shows, all at once.
    /// </summary>
    bool WaveCleared() { return Days.enabled && Tagged("Enemy").Length == 0 && Days.skipbutton.gameObject.activeSelf; }

    [Fact]
    public void NewGameStartsTheFirstWave()
    {
        Open(0);
        // The game starts through the menu and character creation, and two seconds cover the
        // loading scene.
        Do("call MainMenu.Play", "set CharCreate.namefield Ann", "call CharCreate.StartGame", "wait 2");
        Assert.Equal("Scene1", Engine.SceneName);
        Assert.True(Find<Spawn>().enabled);
        Assert.False(Days.enabled);
        Assert.Equal("Day 1", Count("DaysText"));
        // A new game starts with 200 bullets, 10 food and 10 meds.
        Assert.Equal(new[] { "200", "10", "10" }, new[] { Count("BulletsCount"), Count("FoodCount"), Count("MedCount") });
        Assert.False(Days.skipbutton.gameObject.activeSelf);
        Assert.False(Days.buildb.enabled);
        var hero = Assert.Single(Tagged("Player"));
        // The hero's gun comes from creation, so the test accepts the component for whichever gun
        // the save holds.
        Assert.NotNull(hero.GetComponent(Save.Request("Player", "Gun") == "Dragunov" ? typeof(PDragunov) : Save.Request("Player", "Gun") == "M21" ? typeof(PM21) : typeof(PRemington)));
        // The default defences are a wood block and pins at 600, with no survivors yet.
        Assert.Equal("Wood", Assert.Single(Tagged("Block")).GetComponent<BlockScript>().type);
        Assert.Equal(600, Assert.Single(Tagged("Pins")).GetComponent<PinsScript>().curhealth);
        Assert.Empty(Tagged("Surv"));
        Assert.NotEmpty(Tagged("Enemy"));
    }

    [Fact]
    public void ClearedWaveOpensInTheRestPhaseWithTheSavedBase()
    {
        // This is day 4 in the rest phase with Ann and Bob. The levels and defences set below must
        // be read into the scene's components.
        Saved("M21", 4, true, "Ann:AK47", "Bob:Glock");
        Save.NonQuery("UPDATE People set Lvl='3' WHERE Name='Ann'");
        Save.NonQuery("UPDATE Player set Lvl='2'");
        Save.NonQuery("UPDATE Defend set Type='Stone', Health='900' WHERE Name='Block'");
        Save.NonQuery("UPDATE Defend set Type='2', Health='500' WHERE Name='Pin'");
        Open(2);
        Do("wait 2");
        Assert.True(Days.enabled);
        Assert.False(Find<Spawn>().enabled);
        Assert.Empty(Tagged("Enemy"));
        // During the rest phase the label reads Night instead of Day.
        Assert.Equal("Night 4", Count("DaysText"));
        // Three are free: the hero and two people, as Saved sets Actions.
        Assert.StartsWith("Free people: 3.", Count("InfoText"));
        Assert.True(Days.skipbutton.gameObject.activeSelf && Days.buildb.enabled && Days.raidb.enabled);
        var survs = Tagged("Surv").ToDictionary(s => s.GetComponent<SurvScript>().survname);
        Assert.Equal(3, survs["Ann"].GetComponent<AK47>().lvl);
        Assert.NotNull(survs["Bob"].GetComponent<Glock>());
        Assert.Equal("Head", survs["Ann"].transform.Find("Head").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(2, Assert.Single(Tagged("Player")).GetComponent<PM21>().lvl);
        var block = Assert.Single(Tagged("Block")).GetComponent<BlockScript>();
        Assert.Equal(("Stone", 900), (block.type, block.curhealth));
        var pins = Assert.Single(Tagged("Pins")).GetComponent<PinsScript>();
        // Type-2 pins deal 40, twice the 20 the default pins deal in the bite test.
        Assert.Equal(("2", 500, 40), (pins.type, pins.curhealth, pins.pinsdamage));
        Assert.Equal("3/3", Count("PeopleCount"));
    }

    [Fact]
    public void PartyBackFromARaidJoinsTheBase()
    {
        Saved("Dragunov", 2, true, "Ann:AK47");
        // Bob returns from a raid with his MP5 at level 2 and an Ithaca found there with owner
        // '0'.
        Save.NonQuery("INSERT INTO Raidpeople VALUES ('Bob','MP5','2','9')");
        Save.NonQuery("INSERT INTO Raidguns VALUES ('MP5','2','Bob'),('Ithaca','1','0')");
        // The raid scene leaves the carried bullets and meds in PlayerPrefs as base64 text.
        SetPref("bullets", "35");
        SetPref("meds", "4");
        Open(2);
        Do("wait 2");
        // MassQuery reads one column down the rows, and the third slot is null because only two
        // people exist.
        Assert.Equal(new[] { "Ann", "Bob", null }, Save.MassQuery("SELECT Name FROM People ORDER BY Name", 3));
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0]);
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM Raidguns", 1)[0]);
        // The found gun joins the spares, and both raid tables are emptied.
        Assert.Equal("1", Save.Query("SELECT COUNT(*) FROM Guns WHERE Gun='Ithaca' AND Owner='0'", 1)[0]);
        // Stock becomes 200 + 35 bullets and 10 + 4 meds.
        Assert.Equal(new[] { "235", "14" }, Save.Query("SELECT Bullets, Med FROM Resources", 2));
        Assert.Equal(("235", "14"), (Count("BulletsCount"), Count("MedCount")));
        Assert.Equal(2, Find<MP5>().lvl);
        // Two survivors stand, since the hero is tagged Player.
        Assert.Equal(2, Tagged("Surv").Length);
    }

    [Fact]
    public void AStalePartyIsDroppedNotCountedTwice()
    {
        Saved("Dragunov", 2, true, "Ann:AK47");
        // Ann is both at home and in Raidpeople, so the party is stale.
        Save.NonQuery("INSERT INTO Raidpeople VALUES ('Ann','AK47','1','7')");
        Save.NonQuery("INSERT INTO Raidguns VALUES ('AK47','1','Ann')");
        SetPref("bullets", "35");
        SetPref("meds", "4");
        Open(2);
        Do("wait 1");
        Assert.Equal(new[] { "Ann", null }, Save.MassQuery("SELECT Name FROM People", 2));
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0]);
        Assert.Equal("1", Save.Query("SELECT COUNT(*) FROM Guns WHERE Gun='AK47'", 1)[0]);
        // Only Raidpeople is emptied. Ann is not added again, and the 35 bullets and 4 meds in the
        // prefs are not added to the 200 and 10.
        Assert.Equal(new[] { "200", "10" }, Save.Query("SELECT Bullets, Med FROM Resources", 2));
    }

    [Fact]
    public void GunsFireSpendBulletsAndKillsDropLoot()
    {
        // Ann has a Remington on day 1.
        Saved("M21", 1, false, "Ann:Remington");
        Open(2);
        var texts = new[] { "BulletsCount", "FoodCount", "WaterCount", "MedCount", "MetalCount", "WoodCount", "StoneCount" }.Select(n => GameObject.Find(n).GetComponent<Text>()).ToArray();
        var gun = Find<Remington>();
        var seen = new System.Collections.Generic.HashSet<string>();
        int loots = 0, reloads = 0;
        var last = texts.Select(t => int.Parse(t.text)).ToArray();
        // Every 0.03 seconds the gun's playing animation is recorded. Each counter that rose
        // counts as one loot, and a fall in bullets is counted as a reload.
        while (Load.killed < 5)
        {
            Assert.True(Time.time < 60, "the wave goes on");
            Do("wait 0.03");
            seen.Add(gun.GetComponent<Animation>().playing ?? "");
            var now = texts.Select(t => int.Parse(t.text)).ToArray();
            loots += now.Zip(last, (n, l) => n > l ? 1 : 0).Sum();
            if (now[0] < last[0]) reloads++;
            last = now;
        }
        Assert.True(seen.Contains("RemingtonShooting") && seen.Contains("RemingtonReload"), string.Join(",", seen));
        Assert.True(reloads > 0, "reloads");
        // The five kills raise the counters five times in all.
        Assert.Equal(5, loots);
        // On day 1 the wave slider's maximum is 5, and it fills as the kills come.
        Assert.Equal(5f, Find<Spawn>().waveslider.value);
        Assert.Equal(5f, Find<Spawn>().waveslider.maxValue);
        Until(WaveCleared, 10, "the rest phase");
        // After the rest phase begins, the five kills are in Progress.
        Assert.Equal("5", Value("Progress", "Killed"));
    }

    [Theory]
    [InlineData("Mossberg")]
    [InlineData("Ithaca")]
    [InlineData("Remington")]
    [InlineData("Dragunov")]
    [InlineData("DE")]
    [InlineData("PDragunov")]
    public void AGunOutOfBulletsReloadsOnceWhenBulletsCome(string gun)
    {
        // A "P" prefix names the hero's gun class, and the others are survivors' guns given to
        // Ann.
        bool hero = gun.StartsWith("P");
        if (hero) Saved(gun.Substring(1), 10, false);
        else Saved("Dragunov", 10, false, "Ann:" + gun);
        Save.NonQuery("UPDATE Resources set Bullets='0'");
        Save.NonQuery("UPDATE " + (hero ? "Player" : "People") + " set Lvl='16'");
        // Bullets are 0, so each gun shoots its clip empty and then waits until the helper
        // supplies 1000.
        Save.NonQuery("UPDATE Defend set Health='0' WHERE Name='Pin'"); // the zombies walk on to the barricade, in the shotguns' reach
        Open(2);
        // The component type is looked up by its name in the game's assembly.
        var type = typeof(DataLoad).Assembly.GetType(gun);
        var shooter = (MonoBehaviour)Tagged(hero ? "Player" : "Surv")[0].GetComponent(type);
        // The hero's sight skips zombies within 150 of him. For a survivor, the hero's PDragunov
        // may also reload once from the same count. Mossberg and Ithaca reloads are expected at
        // four times their clip size.
        EmptyGunReloadsOnceWhenBulletsCome(hero ? InSight(shooter, 150) : InSight(shooter), shooter, GameObject.Find("BulletsCount").GetComponent<Text>(), hero ? new MonoBehaviour[0] : new[] { Find<PDragunov>() });
    }

    [Fact]
    public void ZombiesBiteTheDefencesAndThePeopleAndThePinsHurtThem()
    {
        Saved("Remington", 10, false, "Ann:Ithaca");
        // With no bullets nothing stops the zombies, and one medkit is left for Ann.
        Save.NonQuery("UPDATE Resources set Bullets='0', Med='1'");
        Save.NonQuery("UPDATE Defend set Health='100' WHERE Name='Block'");
        Save.NonQuery("UPDATE Defend set Health='60' WHERE Name='Pin'");
        Open(2);
        var pins = Tagged("Pins")[0].GetComponent<PinsScript>();
        // The frame a zombie steps on the pins, they take its bite and it takes their 20.
        var before = new System.Collections.Generic.Dictionary<Move, int>();
        // Every zombie's health is snapshotted each step until the pins first change, so the
        // snapshot kept is from the step just before contact.
        while (pins.curhealth == 60)
        {
            Assert.True(Time.time < 60, "no zombie on the pins");
            before = All<Move>().ToDictionary(m => m, m => m.zhealth);
            Do("wait 0.03");
        }
        // The pins drop from 60 to 10 in that step, so one bite takes 50.
        Assert.Equal(10, pins.curhealth);
        // In the same step, one zombie lost exactly 20.
        Assert.Contains(All<Move>(), m => before.ContainsKey(m) && before[m] - m.zhealth == 20);
        Until(() => Tagged("Pins").Length == 0, 20, "the pins broken");
        // Broken pins leave the scene, and 0 is written to Defend. The block then follows the same
        // way.
        Assert.Equal("0", Save.Query("SELECT Health FROM Defend WHERE Name='Pin'", 1)[0]);
        Until(() => Tagged("Block").Length == 0, 20, "the block broken ", () => string.Join(" ", Tagged("Enemy").Select(z => z.transform.position.x + ":" + z.GetComponent<Move>().zhealth)) + " block " + Tagged("Block")[0].GetComponent<BlockScript>().curhealth + " t " + Time.time);
        Assert.Equal("0", Save.Query("SELECT Health FROM Defend WHERE Name='Block'", 1)[0]);
        var ann = Tagged("Surv")[0].GetComponent<SurvScript>();
        // When Ann is bitten, the only medkit is used before she dies.
        Until(() => Count("MedCount") == "0", 20, "Ann bitten and healed");
        Until(() => Tagged("Surv").Length == 0, 20, "Ann dead");
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM People", 1)[0]);
        // Her Ithaca returns to the spares, and Dead counts 1.
        Assert.Equal("0", Save.Query("SELECT Owner FROM Guns WHERE Gun='Ithaca'", 1)[0]);
        Assert.Equal("1", Value("Progress", "Dead"));
    }

    [Fact]
    public void AZombieAtTrackEndsTheGame()
    {
        Saved("Remington", 1, false);
        Save.NonQuery("UPDATE Resources set Bullets='0'");
        // With health 0 in every Defend row, neither block nor pins appear.
        Save.NonQuery("UPDATE Defend set Health='0'");
        Open(2);
        Assert.Empty(Tagged("Block"));
        // Within a minute a zombie reaches the Track's x, and the game ends with time frozen.
        Do("wait 60");
        Assert.True(Over.gameended);
        Assert.True(Over.GetComponent<Canvas>().enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Lang[64], Over.info.text);
        Assert.Contains(Tagged("Enemy"), z => z.transform.position.x == GameObject.Find("Track").transform.position.x);
    }

    [Fact]
    public void TheClearedWaveStartsTheRestPhase()
    {
        Saved("Dragunov", 1, false, "Ann:AK47");
        // The save has one free bed and five each of traps and filters.
        Save.NonQuery("UPDATE Buildings set SingleBed='1', AnimalTrap='5', WaterFilter='5'");
        Open(2);
        Assert.True(Find<InGameUI>().speedbutton.activeSelf);
        Until(() => Load.killed == 5, 60, "the wave killed");
        // Food, water and block health are read after the last kill and before the end-of-wave
        // accounting.
        int food = int.Parse(Count("FoodCount")), water = int.Parse(Count("WaterCount"));
        var block = Tagged("Block")[0].GetComponent<BlockScript>().curhealth;
        Until(WaveCleared, 10, "the rest phase");
        Assert.Equal(new[] { "1", "1", "5", "6" }, new[] { Value("Progress", "Completed"), Value("Progress", "Prenight"), Value("Progress", "Killed"), Value("Progress", "Raidtime") });
        // The block's health at the end of the wave is written to the save.
        Assert.Equal(block.ToString(), Save.Query("SELECT Health FROM Defend WHERE Name='Block'", 1)[0]);
        // Two mouths eat 2 and drink 2 each; five traps and five filters give 0 to 2 each.
        int f = int.Parse(Count("FoodCount")), w = int.Parse(Count("WaterCount"));
        // At worst 4 are consumed and at best 10 are gained minus 4, so the range runs from −4 to
        // +6.
        Assert.InRange(f, food - 4, food + 6);
        Assert.InRange(w, water - 4, water + 6);
        // The combined total is strictly above −8, so not every trap and filter yielded 0.
        Assert.True(f + w > food + water - 8, "the trap and the filter yield");
        Assert.Equal(new[] { f.ToString(), w.ToString() }, Save.Query("SELECT Food, Water FROM Resources", 2));
        // A bed was free: a new survivor with a pistol, shown in its popup, standing with the others.
        Assert.True(UI.newsurv.enabled);
        var newcomer = Save.Query("SELECT Name, Gun FROM People WHERE Name<>'Ann'", 2);
        Assert.Equal(newcomer[0], UI.survname.text);
        // The newcomer's gun is one of three pistols and is saved as owned by the newcomer.
        Assert.Contains(newcomer[1], new[] { "Makarov", "Glock", "DE" });
        Assert.Equal(newcomer[0], Save.Query("SELECT Owner FROM Guns WHERE Gun='" + newcomer[1] + "'", 1)[0]);
        Assert.Equal(2, Tagged("Surv").Length);
        Assert.Equal("3/4", Count("PeopleCount"));
        // The hero and two people give 3 actions.
        Assert.Equal("3", Value("Progress", "Actions"));
        Assert.True(UI.awardbutton.activeSelf);
        Assert.False(UI.speedbutton.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // The night sky's alpha is 1 within 3 decimal places.
        Assert.Equal(1f, Days.nsky.color.a, 3);
        Assert.Equal("night", Find<DataLoad>().Music.clip.name);
    }

    [Fact]
    public void HungerAndThirstCostPeopleWithAPopup()
    {
        JustCleared("Ann:AK47", "Bob:Glock", "Cid:DE");
        // There is no food or water for three people.
        Save.NonQuery("UPDATE Resources set Food='0', Water='0'");
        Open(2);
        Do("wait 2");
        var popups = All<DeadMenu>();
        Assert.NotEmpty(popups);
        int left = int.Parse(Save.Query("SELECT COUNT(*) FROM People", 1)[0]);
        // Each popup is one death. A newcomer may still join through a free bed, so one is added
        // when its popup shows.
        Assert.Equal(3 - popups.Length + (UI.newsurv.enabled ? 1 : 0), left);
        Assert.Equal(popups.Length.ToString(), Value("Progress", "Dead"));
        // Every dead person's gun becomes a spare.
        Assert.Equal(popups.Length.ToString(), Save.Query("SELECT COUNT(*) FROM Guns WHERE Owner='0'", 1)[0]);
        foreach (var p in popups)
        {
            // The cause of death is one of two language entries.
            Assert.Contains(p.deadinfo.text, new[] { Lang[59], Lang[60] });
            Assert.Equal(Lang[58], p.deadtitle.text);
            Assert.Equal("Head", p.deadpic.sprite.name);
            Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM People WHERE Name='" + p.deadname.text + "'", 1)[0]);
        }
        Assert.Equal(left, Tagged("Surv").Length);
        // Deaths with someone still alive do not end the game.
        Assert.False(Over.gameended || Over.GetComponent<Canvas>().enabled);
    }

    [Theory]
    [InlineData("Food", 62)]
    [InlineData("Water", 63)]
    public void TheLastOnesHungerOrThirstEndsTheGame(string starved, int reason)
    {
        // Only the hero is in the save, with one resource at 0.
        JustCleared();
        Save.NonQuery("UPDATE Resources set " + starved + "='0'");
        Save.NonQuery("UPDATE Progress set Value='4' WHERE Name='Killed'");
        Open(2);
        Do("wait 0.5");
        Assert.True(Over.GetComponent<Canvas>().enabled);
        Assert.Equal(Lang[reason], Over.info.text);
        // The 4 kills are written to Records.
        Assert.Equal("4", Save.Query("SELECT Killed FROM Records", 1)[0]);
        // The game resets: Prenight 0, no people, and the starved resource back to 10.
        Assert.Equal(new[] { "0", "0", "10" }, new[] { Value("Progress", "Prenight"), Save.Query("SELECT COUNT(*) FROM People", 1)[0], Save.Request("Resources", starved) });
    }

    [Fact]
    public void RandomEventsShowTheirPopup()
    {
        Saved("Dragunov", 9, true, "Ann:AK47", "Bob:Glock", "Cid:DE");
        Open(2);
        Do("wait 2");
        Assert.False(Days.eventcanv.enabled);
        int shown = 0;
        // RandomEvent may show nothing. With the seed of 7 set in the base class, twelve tries
        // must show at least one popup.
        for (int i = 0; i < 12; i++)
        {
            Do("call DaysTimer.RandomEvent");
            if (!Days.eventcanv.enabled) continue;
            shown++;
            // The event text spans two lines joined by CRLF.
            Assert.Contains("\r\n", Days.eventinfo.text);
            Assert.Equal("shown", Player.Value(Days.eventcanv));
            Do("call DaysTimer.EventClose");
            Assert.False(Days.eventcanv.enabled);
        }
        Assert.True(shown > 0);
        // What an event changes reaches the save.
        Assert.Equal(new[] { Count("BulletsCount"), Count("FoodCount"), Count("WaterCount") }, Save.Query("SELECT Bullets, Food, Water FROM Resources", 3));
    }

    [Fact]
    public void AfterARaidsReturnTheBittenEventDeletesThePersonItNames()
    {
        Saved("Dragunov", 9, false, "Ann:AK47", "Bob:Glock", "Cid:DE");
        Save.NonQuery("UPDATE Progress set Value='1' WHERE Name='Completed'");
        // Ann and Bob went on a raid and came back: their rows are new, the rowids are 3, 4, 5.
        Save.NonQuery("DELETE FROM People WHERE Name IN ('Ann','Bob')");
        Save.NonQuery("INSERT INTO People VALUES ('Ann','AK47','1','7'),('Bob','Glock','1','7')");
        Open(2);
        Do("wait 2", "call DaysTimer.EventClose");
        int seed = 0;
        // The loop finds the lowest seed whose first Range(0, 13) draw is 10, then reseeds with it
        // just before RandomEvent.
        for (UnityEngine.Random.InitState(seed); UnityEngine.Random.Range(0, 13) != 10; UnityEngine.Random.InitState(++seed)) { }
        UnityEngine.Random.InitState(seed);
        Do("call DaysTimer.RandomEvent");
        // The named person is the text before " was beaten".
        string bitten = Days.eventinfo.text.Split(" was beaten")[0];
        Assert.Contains(bitten, new[] { "Ann", "Bob", "Cid" });
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM People WHERE Name='" + bitten + "'", 1)[0]);
        // Three people minus one leaves 2, and Dead counts 1.
        Assert.Equal(new[] { "2", "1" }, new[] { Save.Query("SELECT COUNT(*) FROM People", 1)[0], Value("Progress", "Dead") });
    }

    [Fact]
    public void TheCountdownEndsInTheNextWave()
    {
        Saved("Dragunov", 2, true, "Ann:AK47");
        Open(2);
        Do("wait 2");
        // Two seconds in, 9 min 57 or 58 sec remain, depending on frame timing.
        Assert.Matches("^Free people: 2. Time until morning: 9 min 5[78] sec$", Count("InfoText"));
        // At 598 seconds the rest phase still runs, and two more seconds start the next wave.
        Do("wait 596");
        Assert.True(Days.enabled);
        Do("wait 2");
        Assert.False(Days.enabled);
        Assert.True(Find<Spawn>().enabled);
        // Day 3's wave holds 15 zombies with 80 health.
        Assert.Equal(15f, Find<Spawn>().waveslider.maxValue);
        // The day moves from 2 to 3, and both phase flags reset.
        Assert.Equal(new[] { "3", "0", "0" }, new[] { Value("Progress", "Day"), Value("Progress", "Completed"), Value("Progress", "Prenight") });
        Assert.Equal("Day 3", Count("DaysText"));
        Assert.False(Days.infotext.enabled || Days.skipbutton.gameObject.activeSelf || Days.buildb.enabled);
        Assert.True(UI.speedbutton.activeSelf);
        Assert.False(UI.awardbutton.activeSelf);
        Assert.NotEmpty(Tagged("Enemy"));
        Assert.Equal(80, Find<Spawn>().zhealth);
        Assert.Equal("forest playing", Player.Value(Find<DataLoad>().Music));
    }

    [Fact]
    public void SkipToTheNextWaveUnlessATaskRuns()
    {
        Saved("Dragunov", 1, true);
        Open(2);
        Do("wait 2", "call InGameUI.BuildOpen", "call InGameUI.Build4Button", "call InGameUI.BuildClose");
        // The filter build keeps one task stacked.
        Assert.Equal(1, Days.stack);
        // Skipping while a task runs warns and leaves the day at 1.
        Do("call DaysTimer.SkipDay");
        Assert.True(UI.warningcanv.enabled);
        Assert.Equal(Lang[122], UI.warningtext.text);
        Assert.Equal("1", Value("Progress", "Day"));
        Assert.True(Days.enabled);
        Do("call InGameUI.WarningClose");
        // The water filter is built in 1 min 59 s; then the skip is taken.
        Do("wait 120");
        Assert.Equal(0, Days.stack);
        // With no task left, the skip starts day 2's wave within 3 seconds.
        Do("call DaysTimer.SkipDay", "wait 3");
        Assert.Equal("2", Value("Progress", "Day"));
        Assert.True(Find<Spawn>().enabled);
        Assert.NotEmpty(Tagged("Enemy"));
    }

    [Fact]
    public void PopupsClose()
    {
        JustCleared("Ann:AK47", "Bob:Glock", "Cid:DE");
        // No food plus three beds produce both death popups and a newcomer popup.
        Save.NonQuery("UPDATE Resources set Food='0'");
        Save.NonQuery("UPDATE Buildings set SingleBed='3'");
        Open(2);
        Do("wait 2");
        Assert.True(UI.newsurv.enabled);
        Do("call InGameUI.NewSurvOK");
        Assert.False(UI.newsurv.enabled);
        int popups = All<DeadMenu>().Length;
        Assert.True(popups > 0);
        // SurvOK closes one death popup at a time.
        Do("call DeadMenu.SurvOK");
        Assert.Equal(popups - 1, All<DeadMenu>().Length);
        // WarningOpen takes its text as the argument.
        Do("call InGameUI.WarningOpen Careful!");
        Assert.Equal("Careful!", UI.warningtext.text);
        Do("call InGameUI.WarningClose");
        Assert.False(UI.warningcanv.enabled);
        // RandomEvent is drawn up to 20 times until an event shows.
        for (int i = 0; i < 20 && !Days.eventcanv.enabled; i++) Do("call DaysTimer.RandomEvent");
        Assert.True(Days.eventcanv.enabled);
        Do("call DaysTimer.EventClose");
        Assert.False(Days.eventcanv.enabled);
    }

    [Fact]
    public void SpeedTwiceFourTimesAndBack()
    {
        Saved();
        Open(2);
        Do("wait 1");
        // Each press cycles the speed 1, 2, 4, 1, and every AudioSource's pitch follows it.
        Do("call InGameUI.ChangeSpeed");
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal("x2button", UI.speedbutton.GetComponent<Image>().sprite.name);
        Assert.All(All<AudioSource>(), a => Assert.Equal(2f, a.pitch));
        Do("call InGameUI.ChangeSpeed");
        Assert.Equal(4f, Time.timeScale);
        Assert.Equal("x4button", UI.speedbutton.GetComponent<Image>().sprite.name);
        Do("call InGameUI.ChangeSpeed");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("x1button", UI.speedbutton.GetComponent<Image>().sprite.name);
        Assert.All(All<AudioSource>(), a => Assert.Equal(1f, a.pitch));
    }

    // The zombies break through on day 3 with 7 kills and 2 dead before it: the score is 3·killed − 3·2.
    void LoseOnDay3()
    {
        // The hero has a Remington and Ann a DE, with no bullets, no meds and no defences, so the
        // wave overruns the base.
        Saved("Remington", 3, false, "Ann:DE");
        Save.NonQuery("UPDATE Resources set Bullets='0', Med='0'");
        Save.NonQuery("UPDATE Defend set Health='0'");
        // The save holds 7 kills and 2 deaths so far, and lifetime totals of 10 days, 100 kills
        // and 5 deaths.
        Save.NonQuery("UPDATE Progress set Value='7' WHERE Name='Killed'");
        Save.NonQuery("UPDATE Progress set Value='2' WHERE Name='Dead'");
        Save.NonQuery("UPDATE Progress set Value='10' WHERE Name='Totaldays'");
        Save.NonQuery("UPDATE Progress set Value='100' WHERE Name='Totalkilled'");
        Save.NonQuery("UPDATE Progress set Value='5' WHERE Name='Totaldead'");
        Open(2);
        Until(() => Over.gameended, 90, "the game over");
    }

    [Fact]
    public void GameOverScoresRecordsAndResets()
    {
        LoseOnDay3();
        // Ann dies in the wave, so dead is 3 and the score is 3·killed − 9.
        int killed = Load.killed, dead = Load.dead, score = 3 * killed - 3 * dead;
        Assert.True(killed > 7);
        Assert.Equal(3, dead);
        Assert.Equal(new[] { "Hero", "3", "3", killed.ToString(), "3", score.ToString() }, Save.Query("SELECT * FROM Records", 6));
        Assert.Equal("Score: " + score, Over.score.text);
        Assert.True(Over.highscore.enabled);
        Assert.Equal("1", Value("Progress", "Highscore"));
        // The totals add this game: 10 + 3 days, 100 + killed, and 5 + 3 deaths.
        Assert.Equal(new[] { "13", (100 + killed).ToString(), "8" }, new[] { Value("Progress", "Totaldays"), Value("Progress", "Totalkilled"), Value("Progress", "Totaldead") });
        // The save is reset for a new game: head 0, day 1, no people or guns, a wood block at 600
        // and 200 bullets.
        Assert.Equal("0", Save.Request("Player", "Head"));
        Assert.Equal(new[] { "1", "0", "0" }, new[] { Value("Progress", "Day"), Value("Progress", "Killed"), Value("Progress", "Dead") });
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM People", 1)[0]);
        Assert.Equal("0", Save.Query("SELECT COUNT(*) FROM Guns", 1)[0]);
        Assert.Equal(new[] { "Wood", "600" }, Save.Query("SELECT Type, Health FROM Defend WHERE Name='Block'", 2));
        Assert.Equal("200", Save.Request("Resources", "Bullets"));
    }

    [Fact]
    public void ALowerScoreIsNoHighScore()
    {
        Open(0);
        // A record scoring 8100 already stands, above what this game scores.
        Save.NonQuery("INSERT INTO Records VALUES ('Best','2','9','900','0','8100')");
        LoseOnDay3();
        Assert.False(Over.highscore.enabled);
        Assert.Equal("0", Value("Progress", "Highscore"));
        // The lost game still adds its row, making two.
        Assert.Equal("2", Save.Query("SELECT COUNT(*) FROM Records", 1)[0]);
    }

    [Fact]
    public void ShareTheScoreThenBackToTheMenu()
    {
        LoseOnDay3();
        int score = 3 * Load.killed - 3 * Load.dead;
        // Share prints the score text and writes a screenshot into the save folder.
        Do("call GameOver.DoShare");
        Assert.Contains("My score in Zombie Forest: " + score + ". Join me:", output.ToString());
        var shot = Path.Combine(folder, "screenshot.png");
        Assert.True(File.Exists(shot));
        // Only the file's first four bytes are checked.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(shot).Take(4).ToArray());
        Do("call GameOver.GotoMain");
        Assert.Equal("LoadingMain", Engine.SceneName);
        // GotoMain restores the time scale to 1 before the loading scene.
        Assert.Equal(1f, Time.timeScale);
        Do("wait 3");
        Assert.Equal("MainMenu", Engine.SceneName);
    }
}
