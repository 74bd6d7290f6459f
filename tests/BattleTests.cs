// Scene 8, the battle on the way home: its jobs, and the exchange, fight and result rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Calls Find on every read instead of caching, so no reference from before Engine.Reset is
    /// kept.
    /// </summary>
    BattleScript Battle { get { return Find<BattleScript>(); } }

    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
    /// <summary>
    /// Takes a table name with an optional WHERE clause, so Count("Raidguns WHERE Owner='0'") runs
    /// SELECT COUNT(*) FROM Raidguns WHERE Owner='0'; the count comes back as a string, which is
    /// why the asserts compare with "2" and not 2.
    /// </summary>
    string Count(string sql) { return Save.Query("SELECT COUNT(*) FROM " + sql, 1)[0]; }

    // The state NewRaid.GoHome leaves: the party ("Name Gun Lvl") with its guns, and the raid's bullets and meds.
    void Raid(int seed, int bullets, int meds, params string[] people)
    {
        var sql = Save;
        // Both raid tables are emptied first, so the party holds only the people given here.
        sql.NonQuery("DELETE FROM Raidpeople");
        sql.NonQuery("DELETE FROM Raidguns");
        // Each person is split on spaces: "Ann AK47 3" gives name Ann, gun AK47 and level 3, so a
        // name must be a single word.
        foreach (var w in people.Select(p => p.Split(' ')))
        {
            sql.NonQuery("INSERT INTO Raidpeople (Name,Gun,Lvl,Skin) VALUES ('" + w[0] + "','" + w[1] + "','" + w[2] + "','7')");
            // Each gun row is owned by its carrier's name; guns gained in the battle are later
            // looked up under Owner '0' instead.
            sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) VALUES ('" + w[1] + "','" + w[2] + "','" + w[0] + "')");
        }
        SetPref("bullets", bullets);
        SetPref("meds", meds);
        // Seeding before the scene opens fixes its random draws, so a seed always gives the same
        // enemies, mood and prices; the tests rest on this, for example seed 7 meets marauders and
        // seed 1 meets friends.
        UnityEngine.Random.InitState(seed);
        // Opened last, so the scene's setup finds the rows and prefs written above.
        Open(8);
    }

    void Fight()
    {
        // Polls in steps of 0.5 up to 1000 times until the results canvas shows; the final assert
        // turns a fight that never ends into a failure instead of a hang.
        Do("call BattleScript.StartFight");
        for (int i = 0; i < 1000 && !Battle.resultscanv.enabled; i++) Do("wait 0.5");
        Assert.True(Battle.resultscanv.enabled);
    }

    /// <summary>
    /// Seed 7 with 300 bullets and 10 meds: each survivor object is named Battle plus its gun and
    /// carries that gun's component with the saved level, the party stands at x from 72 to 200, and
    /// the 2 to 5 enemies stand at x below 0, each named Enemy plus its gun.
    /// </summary>
    [Fact]
    public void SetUpThePartyTheEnemiesAndTheirMood()
    {
        Raid(7, 300, 10, "Ann AK47 3", "Bob Dragunov 2");
        var party = Tagged("Surv").Select(s => s.GetComponent<BattleSurvScript>()).ToList();
        Assert.Equal(new[] { "Ann AK47 3 BattleAK47", "Bob Dragunov 2 BattleDragunov" }, party.Select(s => s.survname + " " + s.gun + " " + s.lvl + " " + s.name));
        Assert.Equal(3, party[0].GetComponent<BattleAK47>().lvl);
        Assert.All(party, s => Assert.InRange(s.transform.position.x, 72, 200));
        // Only child renderers holding a sprite are compared, so parts without one do not count.
        Assert.Equal(new[] { "Head", "Arm-1", "Arm-2", "Body", "Leg-1", "Leg-2" }, party[0].GetComponentsInChildren<SpriteRenderer>().Where(r => r.sprite).Select(r => r.sprite.name));
        var enemies = Tagged("Enemy").Select(e => e.GetComponent<EnemySurvScript>()).ToList();
        Assert.InRange(enemies.Count, 2, 5);
        Assert.All(enemies, e => Assert.True(e.transform.position.x < 0 && e.name == "Enemy" + e.gun && e.gunlvl == e.lvl.ToString()));
        // The party's stock is shown as saved, while the enemy's lies between 150 and 499 bullets
        // and between 10 and 39 meds.
        Assert.Equal(new[] { "300", "10" }, new[] { Battle.mybulletstext.text, Battle.mymedstext.text });
        Assert.InRange(int.Parse(Battle.enemybulletstext.text), 150, 499);
        Assert.InRange(int.Parse(Battle.enemymedstext.text), 10, 39);

        // Seed 7 meets marauders who ask for part of the bullets and meds; seed 1 meets a friendly group.
        Assert.True(Battle.enemiescanv.enabled && !Battle.friendscanv.enabled);
        Assert.StartsWith("You met a band of marauders", Find<Translate4>().enheader.text);
        // The demand lies between half and just under all of the party's stock: 150 to 299 of 300
        // bullets and 5 to 9 of 10 meds.
        Assert.InRange(int.Parse(Battle.requestbullets.text), 150, 299);
        Assert.InRange(int.Parse(Battle.requestmeds.text), 5, 9);
        // Two seconds on, the clock is still stopped and nothing has been shot: the bullet count
        // is unchanged and no MoveTrail exists until StartFight is called.
        Do("wait 2");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("300", GameObject.Find("MyBulletsCount").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Null(GameObject.Find("MoveTrail"));

        // Engine.Reset clears the first scene before the same party is set up again under seed 1.
        Engine.Reset();
        Raid(1, 300, 10, "Ann AK47 3", "Bob Dragunov 2");
        Assert.True(Battle.friendscanv.enabled && !Battle.enemiescanv.enabled);
        // Carriage returns are removed, so the scene dump compares the same whatever line endings
        // it uses.
        Assert.Contains("[FriendsCanvas]\n  frheader: \"You met a group of friendly survived.", Player.ShowScene().Replace("\r", ""));
    }

    /// <summary>
    /// Seed 1 with 300 bullets and 10 meds: the friends offer one gun at level 1 for 30 to 75
    /// bullets and no meds while the bullets cover the price.
    /// </summary>
    [Fact]
    public void ExchangeWithFriendsAcceptedDeclinedOrUnaffordable()
    {
        Raid(1, 300, 10, "Ann AK47 3", "Bob Dragunov 2");
        Do("call BattleScript.LoadChange");
        Assert.True(Battle.changecanv.enabled && !Battle.friendscanv.enabled);
        // The offered gun's name is the first word on the second line of the header.
        string gun = Battle.chheader.text.Split('\n')[1].Split(' ')[0];
        Assert.Equal("The group proposes you \n" + gun + " lvl 1", Find<Translate4>().chheader1.text);
        int price = int.Parse(Battle.chbullets.text);
        Assert.InRange(price, 30, 75);
        Assert.Equal("0", Battle.chmeds.text);
        // Declining returns to the friends' dialog and adds no gun, so Raidguns keeps only the
        // party's two rows.
        Do("call BattleScript.ChangeNo");
        Assert.True(Battle.friendscanv.enabled && !Battle.changecanv.enabled);
        Assert.Equal("2", Count("Raidguns"));

        // Accepting takes the price from the bullet pref and from the display, adds the gun under
        // Owner '0' at level 1, and disables the exchange button.
        Do("call BattleScript.LoadChange", "call BattleScript.ChangeYes");
        Assert.Equal(new[] { (300 - price).ToString(), "10" }, new[] { Pref("bullets"), Pref("meds") });
        Assert.Equal((300 - price).ToString(), Battle.mybulletstext.text);
        Assert.Equal(new[] { gun, "1" }, Save.Query("SELECT Gun, Lvl FROM Raidguns WHERE Owner='0'", 2));
        Assert.True(Battle.friendscanv.enabled && !Battle.changebutton.enabled);

        Engine.Reset();
        // Seed 1 again makes the same offer, so the earlier price still holds; with only 20
        // bullets the rest is asked in meds, so a price of 50 would show 20 bullets and 30 meds.
        Raid(1, 20, 0, "Ann AK47 3", "Bob Dragunov 2");
        Do("call BattleScript.LoadChange");
        Assert.Equal("20", Battle.chbullets.text);
        Assert.Equal((price - 20).ToString(), Battle.chmeds.text);
        // With no meds to cover that, accepting shows a warning instead, and closing it returns to
        // the friends' dialog with nothing spent or gained.
        Do("call BattleScript.ChangeYes");
        Assert.True(Battle.warningcanv.enabled && !Battle.friendscanv.enabled);
        Assert.StartsWith("You can’t complete an exchange", Battle.warningtext.text);
        Do("call BattleScript.WarningOk");
        Assert.True(Battle.friendscanv.enabled && !Battle.warningcanv.enabled);
        Assert.Equal(new[] { "20", "0", "0" }, new[] { Battle.mybulletstext.text, Battle.mymedstext.text, Count("Raidguns WHERE Owner='0'") });
    }

    [Fact]
    public void ExchangeShortfallIsPaidInMedkits()
    {
        // With 20 bullets and 500 meds under seed 1, the shortfall shown in meds is paid: all 20
        // bullets and that many meds go, and one gun is gained.
        Raid(1, 20, 500, "Ann AK47 3", "Bob Dragunov 2");
        Do("call BattleScript.LoadChange");
        int meds = int.Parse(Battle.chmeds.text);
        Assert.True(meds > 0);
        Do("call BattleScript.ChangeYes");
        Assert.Equal(new[] { "0", (500 - meds).ToString() }, new[] { Pref("bullets"), Pref("meds") });
        Assert.Equal("1", Count("Raidguns WHERE Owner='0'"));
    }

    [Fact]
    public void PayTheMaraudersAndGoHome()
    {
        // Paying the demand loads scene 3, the loading scene that leads to Scene1; it takes
        // exactly the requested bullets and meds and keeps the party and its guns.
        Raid(7, 300, 10, "Ann AK47 3", "Bob Dragunov 2");
        int bullets = int.Parse(Battle.requestbullets.text), meds = int.Parse(Battle.requestmeds.text);
        Do("call BattleScript.Pay");
        Assert.Equal(3, Engine.SceneIndex);
        Assert.Equal(new[] { (300 - bullets).ToString(), (10 - meds).ToString() }, new[] { Pref("bullets"), Pref("meds") });
        Assert.Equal("2", Count("Raidpeople"));
        Assert.Equal("2", Count("Raidguns"));
    }

    [Fact]
    public void AttackStartsTheClockAndBothSidesShoot()
    {
        // Starting the fight closes both meeting dialogs, runs the clock at double speed and turns
        // BattleCheck's check on; after 1.5 seconds both sides have fired and the first survivor
        // plays its gun's shooting animation.
        Raid(7, 300, 10, "Ann AK47 3", "Bob Dragunov 2");
        Do("call BattleScript.StartFight");
        Assert.False(Battle.enemiescanv.enabled || Battle.friendscanv.enabled);
        Assert.Equal(2, Time.timeScale);
        Assert.True(Find<BattleCheck>().checkon);
        Do("wait 1.5");
        Assert.NotNull(GameObject.Find("MoveTrail"));
        Assert.NotNull(GameObject.Find("EnemyMoveTrail"));
        Assert.Equal("AK47Shooting", Tagged("Surv")[0].GetComponent<Animation>().playing);
    }

    [Fact]
    public void TheFightSpendsBulletsAndMedkitsAndTheFallenLeaveTheSaveOrBecomeLoot()
    {
        // Seed 45 with 200 bullets and 30 meds ends with one survivor fallen and every enemy
        // killed.
        Raid(45, 200, 30, "Ann AK47 3", "Bob Dragunov 2");
        int enemies = Tagged("Enemy").Length, ebullets = int.Parse(Battle.enemybulletstext.text);
        bool mySpent = false, theySpent = false, revived = false;
        Do("call BattleScript.StartFight");
        // Samples every 0.1 until the results appear; the sample taken once they show is skipped,
        // since the result step moves bullets and meds, so the flags record only what the fight
        // itself spent.
        while (!Battle.resultscanv.enabled)
        {
            Do("wait 0.1");
            if (Battle.resultscanv.enabled) break;
            mySpent |= Battle.mybulletstext.text != "200";
            theySpent |= int.Parse(Battle.enemybulletstext.text) < ebullets;
            revived |= Battle.mymedstext.text != "30";
        }
        Assert.Equal((true, true, true), (mySpent, theySpent, revived));
        var fallen = Assert.Single(Battle.deadsurvs);
        // The fallen survivor's body keeps its BattleSurvScript, which tells it apart from the
        // dead enemies that share the SurvDead tag.
        var body = Tagged("SurvDead").Single(g => g.GetComponent<BattleSurvScript>() != null);
        Assert.Equal("SurvDead", body.GetComponent<Animation>().playing);
        // The fallen survivor leaves Raidpeople, but their gun stays in Raidguns with Owner set to
        // '0'; Ann carries the AK47 and Bob the Dragunov.
        Assert.Equal("0", Count("Raidpeople WHERE Name='" + fallen + "'"));
        Assert.Equal("1", Count("Raidpeople"));
        Assert.Equal("0", Save.Query("SELECT Owner FROM Raidguns WHERE Gun='" + (fallen == "Ann" ? "AK47" : "Dragunov") + "'", 1)[0]);
        // Progress counts one dead, and Killed equals the enemy count, with one found gun per
        // killed enemy.
        Assert.Equal("1", Value("Progress", "Dead"));
        Assert.Equal(enemies, Battle.foundguns.Count);
        Assert.Equal(enemies.ToString(), Value("Progress", "Killed"));
        Assert.All(Tagged("SurvDead").Where(g => g.GetComponent<EnemySurvScript>() != null), g => Assert.Equal("EnemyDead", g.GetComponent<Animation>().playing));
    }

    // Seed 29's two enemies outlast the party's clip; the enemy's M21 is seed 71's (two M21s), where the party's Ithaca
    // can't reload from 2 bullets, so no draw comes.
    [Theory]
    [InlineData("BattleWinchester")]
    [InlineData("BattleDragunov")]
    [InlineData("BattleIthaca")]
    [InlineData("BattleMossberg")]
    [InlineData("EnemyM21")]
    public void AGunOutOfBulletsReloadsOnceWhenBulletsCome(string gun)
    {
        // The party case uses seed 29, no bullets and a lone level 1 survivor with the gun under
        // test, named by the class name minus its Battle prefix (BattleWinchester gives
        // Winchester); the enemy case uses seed 71, 2 bullets and an Ithaca.
        bool enemy = gun.StartsWith("Enemy");
        Raid(enemy ? 71 : 29, enemy ? 2 : 0, 3000, "Ann " + (enemy ? "Ithaca" : gun.Substring(6)) + " 1");
        Do("call BattleScript.StartFight");
        // The gun class is looked up by name in the game's assembly and taken from every object of
        // the side that owns it; the first is watched and the rest are passed as the other guns of
        // that type.
        var type = typeof(BattleScript).Assembly.GetType(gun);
        var guns = Tagged(enemy ? "Enemy" : "Surv").Select(g => (MonoBehaviour)g.GetComponent(type)).ToArray();
        // The condition holds only while the opposing side still has someone tagged, and the
        // bullet text passed is the watched side's own.
        EmptyGunReloadsOnceWhenBulletsCome(() => Tagged(enemy ? "Surv" : "Enemy").Length > 0, guns[0], enemy ? Battle.enemybulletstext : Battle.mybulletstext, guns.Skip(1).ToArray());
    }

    [Fact]
    public void WinTakesTheEnemysBulletsMedsAndGuns()
    {
        // Seed 1 with 200 bullets and 30 meds is won with both survivors alive.
        Raid(1, 200, 30, "Ann AK47 3", "Bob Dragunov 2");
        Fight();
        var found = Battle.foundguns.Select((g, i) => g + " lvl " + Battle.foundgunlvls[i]).ToList();
        Assert.Equal("Guns:: " + string.Join(", ", found), Battle.fguns.text);
        Assert.Equal("People:: ---", Battle.lpeople.text);
        // The bullets shown after the win are the start minus what was lost plus what was found:
        // losing 40 and finding 150 gives 310.
        Assert.Equal((200 - int.Parse(Battle.lbullets.text) + int.Parse(Battle.fbullets.text)).ToString(), Battle.mybulletstext.text);
        // The enemy's stock is taken in full, the prefs are saved from the shown totals, and each
        // found gun is added under Owner '0'.
        Assert.Equal(new[] { "0", "0" }, new[] { Battle.enemybulletstext.text, Battle.enemymedstext.text });
        Assert.Equal(Battle.mybulletstext.text, Pref("bullets"));
        Assert.Equal(Battle.mymedstext.text, Pref("meds"));
        Assert.Equal(found.Count.ToString(), Count("Raidguns WHERE Owner='0'"));
        Assert.Equal("2", Count("Raidpeople"));
    }

    [Fact]
    public void LoseLosesThePartysGunsBulletsAndMeds()
    {
        // Seed 3 is lost: the result lists both guns with their levels and the full 200 bullets
        // and 30 meds as lost, the prefs drop to 0, both raid tables are emptied and Progress
        // counts two dead.
        Raid(3, 200, 30, "Ann AK47 3", "Bob Dragunov 2");
        Fight();
        Assert.Equal("Guns: AK47 lvl 3, Dragunov lvl 2", Battle.lguns.text);
        Assert.Equal(new[] { "200", "30", "0", "0" }, new[] { Battle.lbullets.text, Battle.lmeds.text, Pref("bullets"), Pref("meds") });
        Assert.Equal("0", Count("Raidguns"));
        Assert.Equal("0", Count("Raidpeople"));
        Assert.Equal("2", Value("Progress", "Dead"));
    }

    [Fact]
    public void DrawWhenBothSidesRunDryStopsTheClock()
    {
        // Seed 2, with a lone survivor holding a level 1 Makarov, no bullets and 3000 meds: once
        // both sides run out the clock stops, no bullets or guns are lost or found, only the meds
        // spent come off the pref, and both sides still have someone standing.
        Raid(2, 0, 3000, "Ann Makarov 1");
        Fight();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "0", "0" }, new[] { Battle.mybulletstext.text, Battle.enemybulletstext.text });
        Assert.Equal(new[] { "0", "0", "Guns: ---" }, new[] { Battle.lbullets.text, Battle.fbullets.text, Battle.lguns.text });
        Assert.Equal((3000 - int.Parse(Battle.lmeds.text)).ToString(), Pref("meds"));
        Assert.Equal("1", Count("Raidpeople"));
        Assert.Single(Tagged("Surv"));
        Assert.NotEmpty(Tagged("Enemy"));
    }

    [Fact]
    public void GoHomeThroughTheLoadingScene()
    {
        // Seed 17 is won; going home loads scene 3 and keeps the bullets and meds shown at the
        // end.
        Raid(17, 200, 30, "Ann AK47 3", "Bob Dragunov 2");
        Fight();
        string bullets = Battle.mybulletstext.text, meds = Battle.mymedstext.text;
        Do("call BattleScript.GoHome");
        Assert.Equal(3, Engine.SceneIndex);
        Assert.Equal(new[] { bullets, meds }, new[] { Pref("bullets"), Pref("meds") });
        // MassQuery fills the third slot with null, so the raid holds exactly Ann and Bob, and
        // more than their two gun rows means the found guns stayed.
        Assert.Equal(new[] { "Ann", "Bob", null }, Save.MassQuery("SELECT Name FROM Raidpeople", 3));
        Assert.True(int.Parse(Count("Raidguns")) > 2);
    }
}
