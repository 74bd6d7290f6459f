/*
 * Runs one raid battle scene. On start it reads the kill counters and the saved bullet and med
 * stocks, derives a game level from the total kill count, spawns the player's raid survivors and a
 * random enemy squad, and then opens either a friendly or an enemy status canvas. The on-screen
 * stock Text fields double as the live values, so every transaction parses them, does the
 * arithmetic and writes the result back as text. Time stays frozen until StartFight speeds it up
 * and hands checking to BattleCheck. ShowResults then settles stocks and guns by outcome, and
 * GoHome saves and leaves. Stocks persist in PlayerPrefs as Base64 of their decimal text, while
 * survivors and guns live in tables reached through sql.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;
using UnityEngine.SceneManagement;

/// <summary>
/// Battle state is shared by the methods below through fields: stock labels, spawn templates, the
/// game level and the one-time trade offer.
/// </summary>
public class BattleScript : MonoBehaviour {
    /// <summary>
    /// The numbers shown in mybulletstext and mymedstext are the working stock values. Start, Pay,
    /// ShowResults, LoadChange and ChangeYes all parse and rewrite them rather than keeping
    /// separate integers.
    /// </summary>
    public Text mymedstext, mybulletstext,enemymedstext,enemybulletstext;
    public Text requestbullets, requestmeds;
    /// <summary>
    /// Result rows for ShowResults: the l fields report what was lost, and the f fields below
    /// report what was found.
    /// </summary>
    public Text lpeople, lguns, lbullets, lmeds;
    public Text fguns, fbullets, fmeds;
    /// <summary>
    /// Trade offer texts are filled once by LoadChange. ChangeYes parses chbullets and chmeds back
    /// as the price to pay.
    /// </summary>
    public Text chbullets, chmeds, chheader;
    public Text warningtext;

    /// <summary>
    /// Read from the Progress table in Start. Nothing in this class writes them back.
    /// </summary>
    public int dead, killed;

    /// <summary>
    /// Rows from Query are read by column index. Entries from MassQuery are treated as possibly
    /// null, and the code stops or skips at a null.
    /// </summary>
    public SQL sql;
    /// <summary>
    /// Survivor templates, one per gun. LoadPeople writes levels, name and sprites onto the
    /// template and then clones it, so each clone keeps the values set just before its own
    /// Instantiate.
    /// </summary>
    public GameObject SRemington, SAK47, SDE, SDragunov, SGlock, SIngram, SIthaca, SM16, SM21, SMakarov, SMossberg, SMP5, SWinchester;
    /// <summary>
    /// Enemy templates, handled the same way by LoadEnemies.
    /// </summary>
    public GameObject ERemington, EAK47, EDE, EDragunov, EGlock, EIngram, EIthaca, EM16, EM21, EMakarov, EMossberg, EMP5, EWinchester;
    /// <summary>
    /// This class only reads these lists, in ShowResults. foundguns and foundgunlvls are read at
    /// the same index, so every found gun needs a level at the matching position.
    /// </summary>
    public List<string> deadsurvs = new List<string>();
    public List<string> foundguns = new List<string>();
    public List<string> foundgunlvls = new List<string>();

    /// <summary>
    /// Only one of friendscanv, enemiescanv, changecanv and warningcanv is meant to be up at a
    /// time. The methods below hide one as they show another.
    /// </summary>
    public Canvas friendscanv, enemiescanv, resultscanv, changecanv, warningcanv;
    public AudioSource click;

    /// <summary>
    /// Every one of these thirteen names has a matching case in the switches of LoadEnemies and
    /// LoadChange, so any random pick selects a template or offer.
    /// </summary>
    private string[] GunsArray = { "Makarov", "Glock", "Ingram", "DE", "AK47", "M16", "MP5", "Dragunov", "Remington", "M21", "Ithaca", "Winchester", "Mossberg" };
    /// <summary>
    /// Scratch buffers for the Base64 round trip of the stock strings.
    /// </summary>
    byte[] bytesToEncode;
    byte[] decodedBytes;
    /// <summary>
    /// As read here, a Raidpeople row has the gun at index 1, its level at 2 and the skin folder at
    /// 3. A Progress row has its value at index 1.
    /// </summary>
    string[] temp,names,guns,lvls;
    string ename,egun,egunlvl,eskin;
    string changegun,changegunlvl;
    /// <summary>
    /// gamelvl scales enemy gun levels and trade prices. startbullets and startmeds freeze the
    /// stocks at scene start so losses can be computed later. price is the trade cost in bullets.
    /// </summary>
    int gamelvl, startbullets, startmeds,enemycount,peoplecount,price;
    float tempgamelvl;
    public Translate4 locale;
    public Image gunpic;
    public Button changebutton;
    /// <summary>
    /// Set after the first LoadChange. Reopening the trade then shows the same offer instead of
    /// rolling a new gun and appending another line to chheader.
    /// </summary>
    bool changeloaded;
    
    SpriteRenderer[] bodyparts;

    /// <summary>
    /// Template picked for the spawn currently being built. It keeps its value between loop
    /// iterations.
    /// </summary>
    GameObject Surv;
    GameObject Enemy;

    void Start()
    {

        // Keeps the screen awake and sets the time scale to zero, so nothing moves until
        // StartFight raises it.
        Screen.sleepTimeout = (SleepTimeout.NeverSleep);
        Time.timeScale = 0;
        temp = null;
        
        // The counter value sits at index 1. Int32.Parse throws if the value is null or not
        // numeric, which aborts the rest of Start.
        temp = sql.Query("SELECT * from Progress WHERE Name='Killed'",2);
        killed = Int32.Parse(temp[1]);
        temp = null;
        temp = sql.Query("SELECT * from Progress WHERE Name='Dead'", 2);
        dead = Int32.Parse(temp[1]);

        // PlayerPrefs stores each stock as Base64 of its UTF-8 decimal text. Decoding puts the
        // plain number into the label, which from here on is the working value.
        decodedBytes = Convert.FromBase64String(PlayerPrefs.GetString("bullets"));
        mybulletstext.text = (Encoding.UTF8.GetString(decodedBytes));
        decodedBytes = Convert.FromBase64String(PlayerPrefs.GetString("meds"));
        mymedstext.text = (Encoding.UTF8.GetString(decodedBytes));

        // Game level is derived from total kills: a log2 above 7 (more than 128 kills) gives its
        // floor minus five, otherwise 1. Example: 200 kills gives about 7.64, floor 7, level 2.
        // 256 kills gives exactly 8, level 3. 128 kills gives exactly 7, which is not above 7, so
        // level 1.
        tempgamelvl = Mathf.Log(Int32.Parse(sql.Query("SELECT * FROM Progress WHERE Name='Totalkilled'", 2)[1]),2);
        if(tempgamelvl > 7f)
        {
            gamelvl = Mathf.FloorToInt(tempgamelvl)-5;
            
        }
        else gamelvl = 1;
        
        // Captured before any trade or fight, so ShowResults can subtract the current stocks from
        // these.
        startbullets = Int32.Parse(mybulletstext.text);
        startmeds = Int32.Parse(mymedstext.text);

        // LoadStatus may parse the stock labels to set a demand, so it runs after they are filled
        // above.
        LoadPeople();
        LoadEnemies();
        LoadStatus();
        
    }
    public void GoHome()
    {
        click.Play();
        // A non-zero survivor count keeps the current stocks. An empty Raidpeople table saves both
        // stocks as zero instead.
        if (sql.Query("SELECT COUNT(*) FROM Raidpeople",1)[0] != "0")
        {
            bytesToEncode = Encoding.UTF8.GetBytes(mybulletstext.text);
            PlayerPrefs.SetString("bullets", Convert.ToBase64String(bytesToEncode));
            bytesToEncode = Encoding.UTF8.GetBytes(mymedstext.text);
            PlayerPrefs.SetString("meds", Convert.ToBase64String(bytesToEncode));
        }
        else
        {
            bytesToEncode = Encoding.UTF8.GetBytes("0");
            PlayerPrefs.SetString("bullets", Convert.ToBase64String(bytesToEncode));
            bytesToEncode = Encoding.UTF8.GetBytes("0");
            PlayerPrefs.SetString("meds", Convert.ToBase64String(bytesToEncode));
        }
        // The scene is chosen by build index, so the order in the build settings decides where
        // this leads.
        SceneManager.LoadScene(3);
    }

    public void LoadPeople()
    {
        names = null;
        // Up to 100 names are fetched. Null entries are skipped below, so unused slots spawn
        // nothing.
        names = sql.MassQuery("SELECT Name from Raidpeople",100);

        for(int i = 0; i<names.Length;i++)
        {
            if (names[i] != null)
            {
                temp = null;
                // Doubling single quotes keeps a name that contains one a valid SQL string
                // literal.
                temp = sql.Query("SELECT * from Raidpeople WHERE Name='" + names[i].Replace("'", "''") + "'", 4);
                // Chooses the template by gun name and gives its gun component the level. A gun
                // name matching no case leaves Surv as set for the previous row.
                switch (temp[1])
                {
                    case "AK47":
                        Surv = SAK47;
                        Surv.GetComponent<BattleAK47>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "DE":
                        Surv = SDE;
                        Surv.GetComponent<BattleDE>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "Dragunov":
                        Surv = SDragunov;
                        Surv.GetComponent<BattleDragunov>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "Glock":
                        Surv = SGlock;
                        Surv.GetComponent<BattleGlock>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "Ingram":
                        Surv = SIngram;
                        Surv.GetComponent<BattleIngram>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "Ithaca":
                        Surv = SIthaca;
                        Surv.GetComponent<BattleIthaca>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "M16":
                        Surv = SM16;
                        Surv.GetComponent<BattleM16>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "M21":
                        Surv = SM21;
                        Surv.GetComponent<BattleM21>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "Makarov":
                        Surv = SMakarov;
                        Surv.GetComponent<BattleMakarov>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "Mossberg":
                        Surv = SMossberg;
                        Surv.GetComponent<BattleMossberg>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "MP5":
                        Surv = SMP5;
                        Surv.GetComponent<BattleMP5>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "Remington":
                        Surv = SRemington;
                        Surv.GetComponent<BattleRemington>().lvl = Int32.Parse(temp[2]);
                        break;
                    case "Winchester":
                        Surv = SWinchester;
                        Surv.GetComponent<BattleWinchester>().lvl = Int32.Parse(temp[2]);
                        break;
                }
                // These values go onto the template and are copied into the clone at Instantiate,
                // so they must be set before it.
                Surv.GetComponent<BattleSurvScript>().survname = names[i];
                Surv.GetComponent<BattleSurvScript>().gun = temp[1];
                Surv.GetComponent<BattleSurvScript>().lvl = Int32.Parse(temp[2]);
                bodyparts = null;
                // Sprites are swapped by child name, each loading Characters/People/<skin>/<part>
                // from Resources. Children with other names keep their sprite, and a path that
                // Resources.Load cannot find yields a null sprite.
                bodyparts = Surv.GetComponentsInChildren<SpriteRenderer>();
                for(int c = 0; c<bodyparts.Length; c++)
                {
                    switch (bodyparts[c].name)
                    {
                        case "Head":
                            bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Head");
                            break;
                        case "Arm-1":
                            bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Arm-1");
                            break;
                        case "Arm-2":
                            bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Arm-2");
                            break;
                        case "Body":
                            bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Body");
                            break;
                        case "Leg-1":
                            bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Leg-1");
                            break;
                        case "Leg-2":
                            bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Leg-2");
                            break;
                    }
                }
                // Each branch places the clone at a random x from 72 to 200 and a depth from 3 to
                // 9, with the template's rotation. The int overload of Range excludes its upper
                // bound.
                switch (UnityEngine.Random.Range(1, 4))
                {
                    case 1:
                        Instantiate(Surv, new Vector3(UnityEngine.Random.Range(72, 201), UnityEngine.Random.Range(-127, -139), UnityEngine.Random.Range(3, 10)), Surv.transform.rotation);
                        break;
                    case 2:
                        Instantiate(Surv, new Vector3(UnityEngine.Random.Range(72, 201), UnityEngine.Random.Range(-127, -139), UnityEngine.Random.Range(3, 10)), Surv.transform.rotation);
                        break;
                    case 3:
                        Instantiate(Surv, new Vector3(UnityEngine.Random.Range(72, 201), UnityEngine.Random.Range(-127, -139), UnityEngine.Random.Range(3, 10)), Surv.transform.rotation);
                        break;
                }
            }
        }
    }

    public void LoadEnemies()
    {
        // Squad size grows with the survivor count. Because Range excludes the upper bound, the
        // count runs from 2 to peoplecount + 3. Example: 3 survivors give 2 to 6 enemies.
        peoplecount = Int32.Parse(sql.Query("SELECT COUNT(*) FROM Raidpeople",1)[0]);
        enemycount = UnityEngine.Random.Range(2, peoplecount+4);

        // Enemy stocks are 150 to 499 bullets and 10 to 39 meds. These are what a win hands to the
        // player.
        enemybulletstext.text = (UnityEngine.Random.Range(150, 500).ToString());
        enemymedstext.text = (UnityEngine.Random.Range(10, 40).ToString());

        for (int i = 0; i < enemycount; i++)
        {
            // Picks an index from 0 to 1217, so the Names component's array must hold at least
            // 1218 entries.
            ename = GetComponent<Names>().NamesArray[UnityEngine.Random.Range(0, 1218)];
            egun = GunsArray[UnityEngine.Random.Range(0, GunsArray.Length)];
            // Gun level runs from 1 to gamelvl + 3: 1 to 4 at level 1, and 1 to 6 at level 3. The
            // skin picks one of folders 1 to 50.
            egunlvl = UnityEngine.Random.Range(1, gamelvl + 4).ToString();
            eskin = UnityEngine.Random.Range(1, 51).ToString();
            switch (egun)
            {
                case "AK47":
                    Enemy = EAK47;
                    Enemy.GetComponent<EnemyAK47>().lvl = Int32.Parse(egunlvl);
                    break;
                case "DE":
                    Enemy = EDE;
                    Enemy.GetComponent<EnemyDE>().lvl = Int32.Parse(egunlvl);
                    break;
                case "Dragunov":
                    Enemy = EDragunov;
                    Enemy.GetComponent<EnemyDragunov>().lvl = Int32.Parse(egunlvl);
                    break;
                case "Glock":
                    Enemy = EGlock;
                    Enemy.GetComponent<EnemyGlock>().lvl = Int32.Parse(egunlvl);
                    break;
                case "Ingram":
                    Enemy = EIngram;
                    Enemy.GetComponent<EnemyIngram>().lvl = Int32.Parse(egunlvl);
                    break;
                case "Ithaca":
                    Enemy = EIthaca;
                    Enemy.GetComponent<EnemyIthaca>().lvl = Int32.Parse(egunlvl);
                    break;
                case "M16":
                    Enemy = EM16;
                    Enemy.GetComponent<EnemyM16>().lvl = Int32.Parse(egunlvl);
                    break;
                case "M21":
                    Enemy = EM21;
                    Enemy.GetComponent<EnemyM21>().lvl = Int32.Parse(egunlvl);
                    break;
                case "Makarov":
                    Enemy = EMakarov;
                    Enemy.GetComponent<EnemyMakarov>().lvl = Int32.Parse(egunlvl);
                    break;
                case "Mossberg":
                    Enemy = EMossberg;
                    Enemy.GetComponent<EnemyMossberg>().lvl = Int32.Parse(egunlvl);
                    break;
                case "MP5":
                    Enemy = EMP5;
                    Enemy.GetComponent<EnemyMP5>().lvl = Int32.Parse(egunlvl);
                    break;
                case "Remington":
                    Enemy = ERemington;
                    Enemy.GetComponent<EnemyRemington>().lvl = Int32.Parse(egunlvl);
                    break;
                case "Winchester":
                    Enemy = EWinchester;
                    Enemy.GetComponent<EnemyWinchester>().lvl = Int32.Parse(egunlvl);
                    break;
            }
            // The level goes in as an int in lvl and again as text in gunlvl.
            Enemy.GetComponent<EnemySurvScript>().survname = ename;
            Enemy.GetComponent<EnemySurvScript>().lvl = Int32.Parse(egunlvl);
            Enemy.GetComponent<EnemySurvScript>().gun = egun;
            Enemy.GetComponent<EnemySurvScript>().gunlvl = egunlvl;
            bodyparts = null;
            bodyparts = Enemy.GetComponentsInChildren<SpriteRenderer>();
            for (int c = 0; c < bodyparts.Length; c++)
            {
                switch (bodyparts[c].name)
                {
                    case "Head":
                        bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + eskin + "/Head");
                        break;
                    case "Arm-1":
                        bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + eskin + "/Arm-1");
                        break;
                    case "Arm-2":
                        bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + eskin + "/Arm-2");
                        break;
                    case "Body":
                        bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + eskin + "/Body");
                        break;
                    case "Leg-1":
                        bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + eskin + "/Leg-1");
                        break;
                    case "Leg-2":
                        bodyparts[c].sprite = Resources.Load<Sprite>("Characters/People/" + eskin + "/Leg-2");
                        break;
                }
            }
            // Enemies are placed at negative x, on the side opposite the survivors, using the same
            // depth range.
            switch (UnityEngine.Random.Range(1, 4))
            {
                case 1:
                    Instantiate(Enemy, new Vector3(UnityEngine.Random.Range(-34, -166), UnityEngine.Random.Range(-127, -139), UnityEngine.Random.Range(3, 10)), Enemy.transform.rotation);
                    break;
                case 2:
                    Instantiate(Enemy, new Vector3(UnityEngine.Random.Range(-34, -166), UnityEngine.Random.Range(-127, -139), UnityEngine.Random.Range(3, 10)), Enemy.transform.rotation);
                    break;
                case 3:
                    Instantiate(Enemy, new Vector3(UnityEngine.Random.Range(-34, -166), UnityEngine.Random.Range(-127, -139), UnityEngine.Random.Range(3, 10)), Enemy.transform.rotation);
                    break;
            }
        }
    }

    public void StartFight()
    {
        click.Play();
        // Hides both status canvases, runs time at double speed and turns on BattleCheck's
        // checking. ShowResults turns that checking off again.
        friendscanv.enabled = false;
        enemiescanv.enabled = false;
        Time.timeScale = 2;
        GetComponent<BattleCheck>().checkon = true;
    }

    public void LoadStatus()
    {
        // Either status canvas opens with equal odds.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            LoadFriendsStatus();
        }
        else LoadEnemiesStatus();
    }
    public void LoadFriendsStatus()
    {
        friendscanv.enabled = true;
    }
    public void LoadEnemiesStatus()
    {
        // The demand is a random share of each stock, from half the amount up to one less than all
        // of it. The division is integer division before RoundToInt, so halves round down.
        // Example: 7 bullets gives 7 / 2 = 3, so a demand of 3 to 6.
        requestbullets.text = (UnityEngine.Random.Range(Mathf.RoundToInt(Int32.Parse(mybulletstext.text) / 2), Int32.Parse(mybulletstext.text)).ToString());
        requestmeds.text = UnityEngine.Random.Range(Mathf.RoundToInt(Int32.Parse(mymedstext.text) / 2), Int32.Parse(mymedstext.text)).ToString();
        enemiescanv.enabled = true;
    }
    public void Pay()
    {
        click.Play();
        // Moves the demanded amounts from the player's labels to the enemy's. Since a demand never
        // exceeds the stock, the player's totals stay at zero or above.
        enemybulletstext.text = (Int32.Parse(enemybulletstext.text) + Int32.Parse(requestbullets.text)).ToString();
        enemymedstext.text = (Int32.Parse(enemymedstext.text) + Int32.Parse(requestmeds.text)).ToString();
        mybulletstext.text = (Int32.Parse(mybulletstext.text) - Int32.Parse(requestbullets.text)).ToString();
        mymedstext.text = (Int32.Parse(mymedstext.text) - Int32.Parse(requestmeds.text)).ToString();
        bytesToEncode = Encoding.UTF8.GetBytes(mybulletstext.text);
        PlayerPrefs.SetString("bullets", Convert.ToBase64String(bytesToEncode));
        bytesToEncode = Encoding.UTF8.GetBytes(mymedstext.text);
        PlayerPrefs.SetString("meds", Convert.ToBase64String(bytesToEncode));
        // GoHome saves once more by its own rule, which is zero stocks if Raidpeople is empty.
        GoHome();
    }
    public void ShowResults(string status)
    {
        GetComponent<BattleCheck>().checkon = false;
        GetComponent<BattleCheck>().enabled = false;
        // Only "win", "lose" and "draw" change anything. Any other status just stops checking,
        // saves the stocks unchanged and shows the results canvas.
        switch (status)
        {
            case "win":
                // Losses are the drop since scene start. Example: starting with 200 bullets and
                // holding 150 shows 50 lost.
                lbullets.text = (startbullets - Int32.Parse(mybulletstext.text)).ToString();
                lmeds.text = (startmeds - Int32.Parse(mymedstext.text)).ToString();
                lguns.text = locale.langdata[1] + " ---";
                if (deadsurvs.Count != 0)
                {
                    lpeople.text = locale.langdata[0] + ": " + deadsurvs[0];
                    for (int i = 1; i < deadsurvs.Count; i++)
                    {
                        lpeople.text += ", " + deadsurvs[i];
                    }
                }
                else
                {
                    lpeople.text = locale.langdata[0] + ": ---";
                }
                fbullets.text = enemybulletstext.text;
                fmeds.text = enemymedstext.text;
                // Each found gun is listed and also inserted into Raidguns with Owner '0'. Quotes
                // are doubled, as in LoadPeople.
                if (foundguns.Count != 0)
                {
                    fguns.text = locale.langdata[1] + ": " + foundguns[0] + " " + locale.langdata[2] + " " + foundgunlvls[0];
                    sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + foundguns[0].Replace("'", "''") + "', '" + foundgunlvls[0].Replace("'", "''") + "', '0')");
                    for (int i = 1; i < foundguns.Count; i++)
                    {
                        fguns.text += ", " + foundguns[i] + " " + locale.langdata[2] + " " + foundgunlvls[i];
                        sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + foundguns[i].Replace("'", "''") + "', '" + foundgunlvls[i].Replace("'", "''") + "', '0')");
                    }
                }
                else
                {
                    fguns.text = locale.langdata[1] + ": ---";
                }
                // The enemy stocks then pass to the player, and the enemy labels are zeroed.
                // Example: 150 bullets plus an enemy's 300 leaves 450.
                mybulletstext.text = (Int32.Parse(mybulletstext.text) + Int32.Parse(enemybulletstext.text)).ToString();
                mymedstext.text = (Int32.Parse(mymedstext.text) + Int32.Parse(enemymedstext.text)).ToString();
                enemybulletstext.text = "0";
                enemymedstext.text = "0";
                break;
            case "lose":
                // A loss reports the full starting stocks as lost. It lists every gun in Raidguns
                // and then clears that table.
                lbullets.text = startbullets.ToString();
                lmeds.text = startmeds.ToString();
                lguns.text = locale.langdata[1] + " ---";
                guns = null;
                guns = sql.MassQuery("SELECT Gun from Raidguns",100);
                lvls = null;
                lvls = sql.MassQuery("SELECT Lvl from Raidguns",100);
                // Listing stops at the first null gun entry. Guns and levels are paired by index.
                for(int a = 0; a<guns.Length; a++)
                {
                    if (guns[a] != null)
                    {
                        if (a == 0)
                        {
                            lguns.text = locale.langdata[1] + " " + guns[a] + " " + locale.langdata[2] + " " + lvls[a];
                        }
                        else
                        {
                            lguns.text += ", " + guns[a] + " " + locale.langdata[2] + " " + lvls[a];
                        }
                    }
                    else break;
                }
                sql.NonQuery("DELETE FROM Raidguns");
                if(deadsurvs.Count != 0)
                {
                    lpeople.text = locale.langdata[0] + ": " + deadsurvs[0];
                    for (int i =  1; i < deadsurvs.Count; i++)
                    {
                        lpeople.text += ", " + deadsurvs[i];
                    }
                }
                else
                {
                    lpeople.text = locale.langdata[0] + ": ---";
                }
                fbullets.text = "0";
                fmeds.text = "0";
                fguns.text = locale.langdata[1] + ": ---";
                // The player's current stocks move onto the enemy labels, and the player is left
                // with zero.
                enemybulletstext.text = (Int32.Parse(mybulletstext.text) + Int32.Parse(enemybulletstext.text)).ToString();
                enemymedstext.text = (Int32.Parse(mymedstext.text) + Int32.Parse(enemymedstext.text)).ToString();
                mybulletstext.text = "0";
                mymedstext.text = "0";
                break;
            case "draw":
                // A draw sets the time scale back to zero. It reports the starting bullets and the
                // meds used since start as lost. Found guns are listed but, unlike on a win, not
                // inserted into Raidguns, and no stocks change hands.
                Time.timeScale = 0;
                lbullets.text = startbullets.ToString();
                lmeds.text = (startmeds - Int32.Parse(mymedstext.text)).ToString();
                lguns.text = locale.langdata[1] + " ---";
                if (deadsurvs.Count != 0)
                {
                    lpeople.text = locale.langdata[0] + ": " + deadsurvs[0];
                    for (int i = 1; i < deadsurvs.Count; i++)
                    {
                        lpeople.text += ", " + deadsurvs[i];
                    }
                }
                else
                {
                    lpeople.text = locale.langdata[0] + ": ---";
                }
                fbullets.text = "0";
                fmeds.text = "0";
                if (foundguns.Count != 0)
                {
                    fguns.text = locale.langdata[1] + ": " + foundguns[0] + " " + locale.langdata[2] + " " + foundgunlvls[0];
                    for (int i = 1; i < foundguns.Count; i++)
                    {
                        fguns.text += ", " + foundguns[i] + " " + locale.langdata[2] + " " + foundgunlvls[i];
                    }
                }
                else
                {
                    fguns.text = locale.langdata[1] + ": ---";
                }
                break;
        }
        // Whatever the outcome, the current stock labels are saved here. This is what makes the
        // win and lose transfers above persist.
        bytesToEncode = Encoding.UTF8.GetBytes(mybulletstext.text);
        PlayerPrefs.SetString("bullets", Convert.ToBase64String(bytesToEncode));
        bytesToEncode = Encoding.UTF8.GetBytes(mymedstext.text);
        PlayerPrefs.SetString("meds", Convert.ToBase64String(bytesToEncode));
        resultscanv.enabled = true;
    }
    public void LoadChange()
    {
        click.Play();
        if (!changeloaded)
        {
            // The offer is a random gun at the current game level. Its bullet price is a per-gun
            // rate times gamelvl.
            changegun = GunsArray[UnityEngine.Random.Range(0, GunsArray.Length)];
            changegunlvl = (gamelvl).ToString();
            switch (changegun)
            {
                case "Dragunov":
                    // Each case sets the picture's scale and sprite, appends a header line and
                    // sets the price. Example: Dragunov at level 3 costs 66 × 3 = 198 bullets.
                    gunpic.rectTransform.localScale = new Vector3(1, 0.6f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_dragunov_svd");
                    chheader.text += ("\n" + "Dragunov" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(66f * gamelvl);
                    break;
                case "M21":
                    gunpic.rectTransform.localScale = new Vector3(1, 0.6f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_m21_sniper");
                    chheader.text += ("\n" + "M21" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(66f * gamelvl);
                    break;
                case "Remington":
                    gunpic.rectTransform.localScale = new Vector3(1, 0.5f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_remington700");
                    chheader.text += ("\n" + "Remington" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(66f * gamelvl);
                    break;
                case "AK47":
                    gunpic.rectTransform.localScale = new Vector3(0.8f, 0.8f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_ak47");
                    chheader.text += ("\n" + "AK47" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(60f * gamelvl);
                    break;
                case "MP5":
                    gunpic.rectTransform.localScale = new Vector3(0.7f, 0.8f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_hk_mp5_a2");
                    chheader.text += ("\n" + "MP5" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(57f * gamelvl);
                    break;
                case "M16":
                    gunpic.rectTransform.localScale = new Vector3(1, 0.8f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_m16a2");
                    chheader.text += ("\n" + "M16" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(60f * gamelvl);
                    break;
                case "Makarov":
                    gunpic.rectTransform.localScale = new Vector3(0.5f, 0.8f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_makarov_pm");
                    chheader.text += ("\n" + "Makarov" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(30f * gamelvl);
                    break;
                case "Glock":
                    gunpic.rectTransform.localScale = new Vector3(0.5f, 0.8f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_glock18");
                    chheader.text += ("\n" + "Glock" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(33f * gamelvl);
                    break;
                case "DE":
                    gunpic.rectTransform.localScale = new Vector3(0.5f, 0.8f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_desert_eagle_50ae");
                    chheader.text += ("\n" + "DE" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(36f * gamelvl);
                    break;
                case "Ingram":
                    gunpic.rectTransform.localScale = new Vector3(0.6f, 0.9f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_ingram_mac11");
                    chheader.text += ("\n" + "Ingram" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(45f * gamelvl);
                    break;
                case "Winchester":
                    gunpic.rectTransform.localScale = new Vector3(1, 0.7f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_winchester_1300");
                    chheader.text += ("\n" + "Winchester" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(75f * gamelvl);
                    break;
                case "Mossberg":
                    gunpic.rectTransform.localScale = new Vector3(1, 0.85f, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_mossberg_590");
                    chheader.text += ("\n" + "Mossberg" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(75f * gamelvl);
                    break;
                case "Ithaca":
                    gunpic.rectTransform.localScale = new Vector3(1, 1, 1);
                    gunpic.sprite = Resources.Load<Sprite>("Guns/gun_ithaca37");
                    chheader.text += ("\n" + "Ithaca" + " " + locale.langdata[2] + " " + changegunlvl);
                    price = Mathf.RoundToInt(75f * gamelvl);
                    break;

            }
            // If bullets exceed the price, the whole price is asked in bullets. Otherwise all the
            // bullets go in and the rest is asked in meds. Example: a price of 180 with 100
            // bullets asks 100 bullets and 80 meds. Bullets equal to the price take the second
            // branch and give 0 meds.
            if(Int32.Parse(mybulletstext.text)>price)
            {
                chbullets.text = price.ToString();
                chmeds.text = "0";
            }
            else
            {
                chbullets.text = mybulletstext.text;
                chmeds.text = (price - Int32.Parse(mybulletstext.text)).ToString();
            }
            changeloaded = true;
        }
        // Shows the offer and hides the friendly canvas. ChangeNo and a successful ChangeYes bring
        // it back, while a refused ChangeYes passes through the warning canvas and WarningOk.
        changecanv.enabled = true;
        friendscanv.enabled = false;
    }

    public void ChangeYes()
    {
        click.Play();
        // The check matters because the meds part of the split price can exceed the meds the
        // player holds.
        if(Int32.Parse(mybulletstext.text)>=Int32.Parse(chbullets.text) && Int32.Parse(mymedstext.text) >= Int32.Parse(chmeds.text))
        {
            mybulletstext.text = (Int32.Parse(mybulletstext.text) - Int32.Parse(chbullets.text)).ToString();
            mymedstext.text = (Int32.Parse(mymedstext.text) - Int32.Parse(chmeds.text)).ToString();
            bytesToEncode = Encoding.UTF8.GetBytes(mybulletstext.text);
            PlayerPrefs.SetString("bullets", Convert.ToBase64String(bytesToEncode));
            bytesToEncode = Encoding.UTF8.GetBytes(mymedstext.text);
            PlayerPrefs.SetString("meds", Convert.ToBase64String(bytesToEncode));
            // The bought gun goes into Raidguns at the offered level with Owner '0', the same
            // owner value ShowResults gives found guns.
            sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + changegun + "', '" + changegunlvl + "', '0')");
            changecanv.enabled = false;
            friendscanv.enabled = true;
            // After one purchase the change button is switched off, and changeloaded keeps the
            // offer fixed.
            changebutton.enabled = false;
        }
        else
        {
            // Text entry 3 from the locale is shown when the price cannot be paid. WarningOk
            // closes it and returns to the friendly canvas.
            warningtext.text = locale.langdata[3];
            warningcanv.enabled = true;
            friendscanv.enabled = false;
        }
    }

    public void ChangeNo()
    {
        click.Play();
        // Closing without buying leaves changeloaded set, so the next LoadChange shows the same
        // gun and price.
        changecanv.enabled = false;
        friendscanv.enabled = true;
    }
    public void WarningOk()
    {
        warningcanv.enabled = false;
        friendscanv.enabled = true;
    }
}
