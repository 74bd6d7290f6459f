// Scene 5, the raid: its jobs, then the rules they rest on (running away, a fallen party, no beds).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaidTests : GameTest
{
    /// <summary>
    /// Re-evaluates Find on every access, so it follows each reopening of scene 5.
    /// </summary>
    NewRaid Raid { get { return Find<NewRaid>(); } }


    // The save as RaidMenu.RaidStart leaves it ("Name:Gun:Lvl ..." in Raidpeople/Raidguns, what the party took in
    // PlayerPrefs), then scene 5 as the loading scene opens it.
    void Arrive(string party, int bullets = 100, int meds = 2, int hours = 2, int beds = 1, int day = 3, string lang = "EN")
    {
        // Values are pasted straight into the SQL text, so party names and guns must not contain
        // quotes, spaces or colons.
        Save.NonQuery("UPDATE Settings set Lang='" + lang + "'");
        foreach (var w in party.Split(' ').Select(p => p.Split(':')))
        {
            // Every party member goes into Raidpeople with "7" as the fourth value, and its gun
            // goes into Raidguns as gun, level and owner name.
            Save.NonQuery("INSERT INTO Raidpeople VALUES ('" + w[0] + "','" + w[1] + "','" + w[2] + "','7')");
            Save.NonQuery("INSERT INTO Raidguns VALUES ('" + w[1] + "','" + w[2] + "','" + w[0] + "')");
        }
        SetPref("bullets", bullets);
        SetPref("meds", meds);
        SetPref("raidtime", hours);
        SetPref("day", day);
        SetPref("beds", beds);
        Open(5);
    }

    // A tap on the first house of that kind (its sprite); with the seeded Random the map holds
    // peopley, gunsg, unknowng, unknownr, gunsy, unknowng, peopler.
    Button Search(string kind)
    {
        var house = Raid.houses.Select(h => h.GetComponent<Button>()).First(b => b.GetComponent<Image>().sprite.name == kind);
        house.onClick.Invoke();
        // One frame lets the click's handler run before the caller checks the room.
        Engine.Frame();
        return house;
    }

    void FightOut(float most = 90)
    {
        // The fight is polled in half-second steps, so the default of 90 allows up to 180 waits
        // before the assert fails.
        for (float t = 0; t < most && !Raid.raidcomplete.enabled; t += 0.5f) Engine.Wait(0.5f);
        Assert.True(Raid.raidcomplete.enabled, "the fight did not end");
    }

    static int Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }
    /// <summary>
    /// The default condition "1" is always true in SQL, so without a where clause this counts the
    /// whole table.
    /// </summary>
    int Count(string table, string where = "1") { return int.Parse(Save.Query("SELECT COUNT(*) FROM " + table + " WHERE " + where, 1)[0]); }
    const string Strong = "Ann:AK47:10 Bob:M16:10 Cid:M21:10";

    [Fact]
    public void ArrivingShowsThePartyTheSuppliesAndTheCity()
    {
        Arrive("Ann:Glock:1 Bob:Ithaca:2", bullets: 120, meds: 3, hours: 4, beds: 2, day: 5);
        Assert.Equal(new[] { "4", "120", "3" }, new[] { Raid.raidtimetext.text, Raid.bulletstext.text, Raid.medstext.text });
        Assert.Equal((2, 5), (Raid.beds, Raid.day));
        var tiles = GameObject.FindGameObjectsWithTag("Raidtile").Select(t => t.GetComponent<SurvsMenu>()).ToList();
        Assert.Equal(new[] { "Ann Glock 1", "Bob Ithaca 2" }, tiles.Select(t => t.survname.text + " " + t.gun.text + " " + t.gunlvl.text));
        Assert.All(tiles, t => Assert.Equal(Raid.content, t.transform.parent));
        Assert.StartsWith("city", Raid.mapimage.sprite.name);
        Assert.Equal(7, Raid.houses.Length);
        Assert.All(Raid.houses, h => Assert.Matches("^(unknown|guns|people)[gyr]$", h.GetComponent<Image>().sprite.name));
        Assert.True(Raid.maincamera.enabled && !Raid.fightcamera.enabled && Raid.gohomebutton.enabled && !Raid.goawaybutton.enabled);
        Assert.Contains("homebutton: \"Go Home\"", Player.ShowScene());

        Save.NonQuery("UPDATE Settings set Lang='RU'");
        Open(5);
        Assert.Equal("Домой", Raid.homebutton.text);
    }

    [Fact]
    public void SearchingAHouseSpendsAnHourAndFillsTheRoom()
    {
        Arrive("Ann:Glock:1", hours: 1, day: 3);
        var house = Search("gunsg");
        Assert.Equal("0", Raid.raidtimetext.text);
        Assert.True(Find<RoomCheck>().enabled && Find<RoomCheck>().checkon);
        Assert.True(Raid.fightcamera.enabled && !Raid.maincamera.enabled && Raid.goawaybutton.enabled);
        Assert.Equal(("redcross", false), (house.GetComponent<Image>().sprite.name, house.enabled));
        var zombies = GameObject.FindGameObjectsWithTag("Enemy").Select(z => z.GetComponent<RaidMove>()).ToList();
        Assert.InRange(zombies.Count, 5, 9);
        // Every zombie's health grows with the day: on day 3 each has 70 + 3 * 5 = 85.
        Assert.All(zombies, z => Assert.Equal(70 + 3 * 5, z.zhealth));
        var ann = GameObject.FindGameObjectWithTag("Surv");
        Assert.Equal(("Ann", 1), (ann.GetComponent<RaidSurvScript>().survname, ann.GetComponent<RaidGlock>().lvl));
        Assert.Equal("100", Raid.raidbulletstext.text);
        // awardgun is private, so it is read by reflection. It must already be chosen as soon as
        // the room opens.
        string gun = (string)typeof(NewRaid).GetField("awardgun", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Raid);
        Assert.False(string.IsNullOrEmpty(gun));

        // With the one hour spent, a second search only shows the no-time warning and leaves that
        // house and the zombie count unchanged.
        var other = Search("unknowng");
        Assert.True(Raid.warningcanv.enabled);
        Assert.Equal("You have no more time. Go home", Raid.warningtext.text);
        Assert.Equal(("unknowng", zombies.Count), (other.GetComponent<Image>().sprite.name, Tagged("Enemy")));
    }

    [Fact]
    public void TheFightSpendsBulletsBitesAndKills()
    {
        Arrive("Ann:AK47:1 Bob:Makarov:1", bullets: 10, meds: 1, beds: 0);
        Search("unknownr");
        // Frames run until the first survivor dies, at most 900 frames. With 10 bullets and 1 med,
        // the med is used and one member falls.
        for (int i = 0; i < 900 && Raid.deadsurvs.Count == 0; i++) Engine.Frame();
        Assert.True(int.Parse(Raid.raidbulletstext.text) < 10);
        Assert.True(Raid.killed > 0);
        Assert.Equal("0", Raid.raidmedstext.text);
        string dead = Assert.Single(Raid.deadsurvs);
        Assert.Equal(1, Count("Raidpeople"));
        Assert.Equal(0, Count("Raidpeople", "Name='" + dead + "'"));
        // The dead member's row leaves Raidpeople, and its gun stays in Raidguns with owner "0".
        // The death frees a bed, so beds goes from 0 to 1.
        Assert.Equal(1, Count("Raidguns", "Owner='0'"));
        Assert.Equal(("1", 1), (Value("Progress", "Dead"), Raid.beds));
        Assert.Equal(1, Tagged("SurvDead"));
    }

    [Theory]
    [InlineData("Ithaca")]
    [InlineData("Winchester")]
    [InlineData("Dragunov")]
    [InlineData("M21")]
    public void AGunOutOfBulletsReloadsOnceWhenBulletsCome(string gun)
    {
        // No bullets and many meds keep the gun empty while the survivor stays alive. Its shooting
        // component is found by the type name "Raid" plus the gun.
        Arrive("Ann:" + gun + ":16", bullets: 0, meds: 1000, beds: 0, day: 60);
        Search("unknownr");
        var shooter = (MonoBehaviour)GameObject.FindGameObjectWithTag("Surv").GetComponent(typeof(NewRaid).Assembly.GetType("Raid" + gun));
        EmptyGunReloadsOnceWhenBulletsCome(InSight(shooter), shooter, Raid.raidbulletstext);
    }

    [Fact]
    public void ACleanedHouseGivesItsLootAndItsSurvivor()
    {
        Arrive(Strong, bullets: 400, meds: 2, beds: 1);
        Search("peopley");
        int spawned = Tagged("Enemy");
        FightOut();
        // Every spawned zombie must be killed, and the stored Killed count must match.
        Assert.Equal(spawned, Raid.killed);
        Assert.Equal(spawned.ToString(), Value("Progress", "Killed"));
        Assert.Equal(4, Count("Raidpeople"));
        var found = Save.Query("SELECT Name, Gun, Lvl FROM Raidpeople WHERE Name NOT IN ('Ann','Bob','Cid')", 3);
        Assert.Equal("People: " + found[0], Raid.fpeople.text);
        Assert.Equal("Guns: " + found[1] + " Lvl " + found[2], Raid.fguns.text);
        Assert.Equal(1, Count("Raidguns", "Owner='" + found[0] + "'"));
        Assert.Equal(0, Raid.beds);
        Assert.Equal("People: ---", Raid.lpeople.text);
        // The bullets left in the raid equal the party's bullets minus those found. The bullets
        // lost equal the starting 400 minus those left.
        Assert.Equal(Raid.raidbulletstext.text, (int.Parse(Raid.bulletstext.text) - int.Parse(Raid.fbullets.text)).ToString());
        Assert.Equal((400 - int.Parse(Raid.raidbulletstext.text)).ToString(), Raid.lbullets.text);
        Assert.Equal(0, Tagged("Enemy") + Tagged("Surv") + Tagged("Mebel"));
        Assert.True(Raid.maincamera.enabled && !Raid.fightcamera.enabled && !Find<RoomCheck>().enabled);
        // The found survivor takes the only free bed, so beds drops to 0 and a fourth party tile
        // appears.
        Assert.Equal(4, Tagged("Raidtile"));
        Do("call NewRaid.CloseRaidResults");
        Assert.False(Raid.raidcomplete.enabled);
    }

    [Fact]
    public void GoingHomeBringsTheLootThenBattleOrHome()
    {
        Arrive(Strong, bullets: 400, meds: 2);
        Search("unknowng");
        FightOut();
        int wood = int.Parse(Raid.fwood.text), metal = int.Parse(Raid.fmetal.text), food = int.Parse(Raid.ffood.text);
        string bullets = Raid.bulletstext.text, meds = Raid.medstext.text;
        Do("call NewRaid.GoHome");
        // GoHome loads either Loading (scene 3) or LoadingBattle (scene 7). Found food, wood and
        // metal are added to the 10 of each in a fresh save.
        Assert.Contains(Engine.SceneIndex, new[] { 3, 7 });
        Assert.Equal(new[] { (10 + food).ToString(), (10 + wood).ToString(), (10 + metal).ToString() }, Save.Query("SELECT Food, Wood, Metal FROM Resources", 3));
        Assert.Equal((bullets, meds), (Pref("bullets"), Pref("meds")));

        var seen = new System.Collections.Generic.HashSet<string> { Engine.SceneIndex + " " + Engine.SceneName };
        // The scene choice varies between runs, so the raid is reopened up to 20 times until both
        // destinations have been seen.
        for (int i = 0; i < 20 && seen.Count < 2; i++)
        {
            Open(5);
            Do("call NewRaid.GoHome");
            seen.Add(Engine.SceneIndex + " " + Engine.SceneName);
        }
        Assert.Equal(new[] { "3 Loading", "7 LoadingBattle" }, seen.OrderBy(x => x));
    }

    [Fact]
    public void RunningAwayKeepsThePartyAndItsBulletsButFindsNothing()
    {
        Arrive("Ann:Dragunov:1", bullets: 50, meds: 2);
        Search("gunsg");
        // Running away after some fighting ends the room. The party keeps its bullets and members,
        // and nothing is found.
        Engine.Wait(3);
        Do("call NewRaid.RunAway");
        Assert.True(Raid.raidcomplete.enabled);
        Assert.Equal(Raid.raidbulletstext.text, Raid.bulletstext.text);
        Assert.Equal(("Guns: ---", "People: ---", "0"), (Raid.fguns.text, Raid.fpeople.text, Raid.fwood.text));
        Assert.Equal((1, 1), (Count("Raidpeople"), Count("Raidguns")));
        Assert.Equal(0, Tagged("Enemy") + Tagged("Surv"));
        // Only the hour spent on the search is gone: 2 hours on arrival leave 1.
        Assert.Equal("1", Raid.raidtimetext.text);
    }

    [Fact]
    public void AFallenPartyLosesItsGunsAndBringsNothingHome()
    {
        Arrive("Ann:Makarov:1", bullets: 10, meds: 0);
        Search("peopler");
        FightOut();
        // A fallen party lists its member and gun as lost. It leaves no rows in Raidpeople or
        // Raidguns, and all 10 bullets count as lost.
        Assert.Equal(("People: Ann", "Guns: Makarov Lvl 1"), (Raid.lpeople.text, Raid.lguns.text));
        Assert.Equal(("0", "0", "10"), (Raid.bulletstext.text, Raid.medstext.text, Raid.lbullets.text));
        Assert.Equal((0, 0), (Count("Raidpeople"), Count("Raidguns")));
        Assert.Equal(Raid.killed.ToString(), Value("Progress", "Killed"));
        Do("call NewRaid.GoHome");
        // Going home after the loss leaves the base at 200 bullets and 10 wood, and the bullets
        // pref stays at the 10 given on arrival.
        Assert.Equal(new[] { "200", "10" }, Save.Query("SELECT Bullets, Wood FROM Resources", 2));
        Assert.Equal("10", Pref("bullets"));
    }

    [Fact]
    public void WithoutAFreeBedAPeopleHouseGivesNoSurvivor()
    {
        // With no free bed, a cleared people house gives no survivor and no gun, so the three
        // starting rows stay in both tables.
        Arrive(Strong, bullets: 400, beds: 0);
        Search("peopley");
        FightOut();
        Assert.Equal(("People: ---", "Guns: ---"), (Raid.fpeople.text, Raid.fguns.text));
        Assert.Equal((3, 3), (Count("Raidpeople"), Count("Raidguns")));
    }
}
