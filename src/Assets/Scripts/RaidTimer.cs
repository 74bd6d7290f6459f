/*Main script for raiding singleplayer
 * 
 */

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RaidTimer : MonoBehaviour {

    public int minutesTimer = 14;               // Raid lenght in minutes
    public int secondsTimer = 59;               // Raid lenght in seconds
    public int mybullets, mymeds, koeff;        // Initiated from main raid script
    public Text counter;                        // Dispayed raid counter
    public Text raidbullets, raidmeds;          // Main menu used bullets and medkits
    public Text lbullets, lmeds, lpeople, lguns;// Raid end lost texts
    public Text fpeople, fguns;                 // Raid end found texts
    public Text fbullets, fmeds, ffood, fwater, fwood, fstone, fmetal; // Raid end quality of life texts
    public Text tbullets, tmeds, tfood, twater, twood, tstone, tmetal; // All resources main game UI texts
    public Slider slider;           // Raid timer progress bar, displayes in top screen
    public SQL sql;                 // SQL database
    public Translate3 locale;       // PR system
    public DataLoad dataload;       // Main game data loader

    private string buffer;                // Buffer used for loading lang
    private string newsurvname;         // Name for new survivor during raid
    private string newsurvgun;          // Gun for new survivor during raid
    private string newsurvgunlvl;       // Gun level for new survivor during raid
    private string[] temp;                // Input array for parsing
    private string[] langdata;            // Loaded lang strings array
    private string[] GunsArray = { "Makarov", "Glock", "Ingram", "DE",   // Guns strings
                                    "AK47", "M16", "MP5",               // Guns strings
                                    "Dragunov", "Remington", "M21",     // Guns strings
                                    "Ithaca", "Winchester", "Mossberg" };  // Guns strings    
    private string[] names;               // Names data of the party that just came back from raid
    private string[] guns;                // Guns data of the party that just came back from raid
    private string[] lvls;                // Guns levels data of the party that just came back from raid

    private List<string> deadsurvs = new List<string>();  // List of died survivors during raid. To display them in end of raid menu. For removing them from database.
    private List<string> lostguns = new List<string>();  // List of lost guns data during raid. To display lost guns in end of raid menu. For removing them from database.
    private List<string> lostgunslvls = new List<string>(); // List of lost guns levels data during raid. To display lost guns in end of raid menu. For removing them from database.
    private List<string> foundguns = new List<string>();  // List of found guns data during raid. To display found guns in end of raid menu. For adding them to database.
    private List<string> foundgunslvls = new List<string>();  // List of found guns levels data during raid. To display found guns in end of raid menu. For adding them to database.

    private System.DateTime timer;        // Ingame raid timer, validates when raid is over

    private int minutesLeft;              // Minutes left of raid, displayed in main screen as text
    private int secondsLeft;              // Seconds left of raid, displayed as text
    private int bullets, food, water, wood, stone, metal, med;  // Buffers of stack main resources and found main resources, for easier handling of main resources
    private int zombiehealth;             // Zombie horde healt, party of survivors should beat his health during raid time
    private int peoplecount;              // Amount of people that are in party
    private int startbullets, startmeds;  // Buffers for end of raid menu, to display correct stack-found-lost results
    private int bufbullets, bufmeds, buffood, bufwater, bufwood, bufstone, bufmetal; //Buffers for end of raid UI, to display stack, found and summary resources without changing values in database.
    private int killed, dead;

    public bool run;

    void Start () {
        langdata = locale.langdata;  // Loading lang strings array from PR.
        slider.maxValue = minutesTimer * 60 + secondsTimer;  // Setting bar progression max value to raid length in seconds
        slider.value = 0f;  // Start progress bar from 0
    }

    void Update () {
        timer = timer.AddSeconds(Time.deltaTime);  // Starting in-game raid timer with each frame eq to real time it takes to render frame, roughly corresponds to time-in-game calculations
        if (run) {
            minutesLeft = minutesTimer - timer.Minute;  // Calculating raid minutes left
            secondsLeft = secondsTimer - timer.Second;  // Calculating raid seconds left
            if (minutesLeft > 0) {
                counter.text = minutesLeft + " " + langdata[37] + " " + secondsLeft + " " + langdata[38];  // If minutes left is more than 1 - printing minutes and seconds
            } else {
                counter.text = secondsLeft + " " + langdata[38];  // If minutes left is 0, printing seconds left only
            }
            //Calculating slider value from all seconds
            slider.value = slider.maxValue - ((minutesLeft * 60) + secondsLeft);
            if (minutesLeft == 0 & secondsLeft == 0) {
                CompleteRaid();  // If minutes and seconds left is 0, raid is over, set everything as it should be, write data, end raid
            }
        }
	}

    public void SkipRaid() {
        if ((!GameObject.Find("Main Camera").GetComponent<InGameUI>().premium) && GameObject.Find("Main Camera").GetComponent<InGameUI>().Ads()) {
            CompleteRaid();    // If ads were watched, ending raid without countdown
        }
    }

    // Doubles single quotes so a value can be placed inside a quoted SQL literal
    private static string EscapeSql(string value) {
        return value == null ? null : value.Replace("'", "''");
    }

    private void CompleteRaid() {
        run = false;
        timer = new System.DateTime();  // Turning off in-game timer, resetting timer, not needed anymore
        killed = 0;
        dead = 0;
        startbullets = mybullets;  // Setting buffers that allows to work with end of raid displayed data, while stack data is not edited
        startmeds = mymeds;

        peoplecount = int.Parse(sql.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0]);  // Getting amount of people that went during raid
        zombiehealth = Random.Range(500 * koeff * peoplecount, 1500 * koeff * peoplecount);  // Getting zombie horde health to overcome during raid
        killed = zombiehealth;
        dead = peoplecount;
        while ((peoplecount > 0) & (zombiehealth > 0)) {  // Loop that terminates if all survivors are dead or horde is beaten

            // Reloading names, guns, lvls for 'party' as 'party' could be edited in previous loop iteration
            names = null;
            names = sql.MassQuery("SELECT Name from Raidpeople", 100);  // Getting names of chracters from database 

            guns = null;
            guns = sql.MassQuery("SELECT Gun from Raidpeople", 100);  // Getting guns of chracters from database 

            lvls = null;
            lvls = sql.MassQuery("SELECT Lvl from Raidpeople", 100);  // Getting guns levels of chracters

            for (int i = 0; i < names.Length; i++) {  // Loop applies each gun to zombie horde, as much as mybullets variable tells
                if (names[i] == null) {
                    break;
                }
                switch (guns[i]) {
                    case "Makarov":  // Val tec: 8 damage
                        if ((mybullets - Mathf.RoundToInt(8f + (0.4f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(8f + (0.4f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(28f + (1.4f * (int.Parse(lvls[i]) - 1))); // Decreasing zombie health value
                            mybullets = mybullets - Mathf.RoundToInt(8f + (0.4f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "Glock":  // Val tec: 17 damage
                        if ((mybullets - Mathf.RoundToInt(17f + (0.85f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(17f + (0.85f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(31f + (1.55f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(17f + (0.85f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "DE":  // Vet tec: 7 damage
                        if ((mybullets - Mathf.RoundToInt(7f + (0.35f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(7f + (0.35f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(54f + (2.7f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(7f + (0.35f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "Ingram":  // Val tec: 32 damage
                        if ((mybullets - Mathf.RoundToInt(32f + (1.6f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(32f + (1.6f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(26f + (1.3f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(32f + (1.6f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "AK47":  // Val tec: 30 damage
                        if ((mybullets - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(54f + (2.7f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "M16":  // Val tec: 30 damage
                        if ((mybullets - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(46f + (2.3f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "MP5":  // Val tec: 30 damage
                        if ((mybullets - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(36f + (1.8f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(30f + (1.5f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "Dragunov":  // Val tec: 10 damage
                        if ((mybullets - Mathf.RoundToInt(10f + (0.5f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(10f + (0.5f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(63f + (3.15f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(10f + (0.5f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "M21":  // Val tec: 20 damage
                        if ((mybullets - Mathf.RoundToInt(20f + (1f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(20f + (1f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(65f + (3.25f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(20f + (1f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "Remington":  // Val tec: 3 damage
                        if ((mybullets - Mathf.RoundToInt(3f + (0.15f * (int.Parse(lvls[i]) - 1)))) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(3f + (0.15f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(74f + (3.7f * (int.Parse(lvls[i]) - 1)));
                            mybullets = mybullets - Mathf.RoundToInt(3f + (0.15f * (int.Parse(lvls[i]) - 1)));
                        }
                        break;
                    case "Ithaca":  // Val tec: 4 damage
                        if ((mybullets - Mathf.RoundToInt(4f + (0.2f * (int.Parse(lvls[i]) - 1))) * 4) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(4f + (0.2f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(18f + (0.9f * (int.Parse(lvls[i]) - 1))) * 8;
                            mybullets = mybullets - Mathf.RoundToInt(4f + (0.2f * (int.Parse(lvls[i]) - 1))) * 4;
                        }
                        break;
                    case "Mossberg":  // Val tec: 9 damage
                        if ((mybullets - Mathf.RoundToInt(9f + (0.45f * (int.Parse(lvls[i]) - 1))) * 4) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(9f + (0.45f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(42f + (2.1f * (int.Parse(lvls[i]) - 1))) * 8;
                            mybullets = mybullets - Mathf.RoundToInt(9f + (0.45f * (int.Parse(lvls[i]) - 1))) * 4;
                        }
                        break;
                    case "Winchester":  // Val tec: 5 damage
                        if ((mybullets - Mathf.RoundToInt(5f + (0.25f * (int.Parse(lvls[i]) - 1))) * 4) >= 0) {
                            zombiehealth = zombiehealth - Mathf.RoundToInt(5f + (0.25f * (int.Parse(lvls[i]) - 1))) * Mathf.RoundToInt(36f + (1.8f * (int.Parse(lvls[i]) - 1))) * 8;
                            mybullets = mybullets - Mathf.RoundToInt(5f + (0.25f * (int.Parse(lvls[i]) - 1))) * 4;
                        }
                        break;
                }
            }

            if (zombiehealth > 0) {  // Checking if horde was beaten

                for (int i = 0; i < names.Length; i++) {  // If horde was not beaten, onesurvivor is deleted from database. And removed from party as this loop iteration ends, until all party is expended or horde beaten
                    if (names[i] == null) {
                        break;
                    }
                    if (mymeds == 0) {  // If no medkits, random chance to die without additional statistic
                        if (Random.Range(0, 2) == 1) {
                            deadsurvs.Add(names[i]);
                            lostguns.Add(guns[i]);
                            lostgunslvls.Add(lvls[i]);

                            peoplecount = peoplecount - 1;
                            sql.NonQuery("DELETE FROM Raidpeople WHERE Name='" + EscapeSql(names[i]) + "'"); // The people is removed from database
                        }
                    } else if (mymeds == 1) {  // If medkit is equal to 1, random chance to die without additional statistic, but one medkit is wasted
                        mymeds = 0;
                    } else {                  // If medkits are more than one, then some amount of medkits is randomly wasted, and random surver will survive, and lost
                        mymeds = mymeds - (Random.Range(1, 3));
                    }
                }
            }
        }

        if (peoplecount == 0) {  // If peoplecount is 0, then all survivors are dead, which results in lost of all data and set everything on empty for end of raid UI
            if (deadsurvs.Count != 0) {
                lpeople.text = langdata[118] + ": " + deadsurvs[0];  // Setting names of dead survivors from data bassed in deadsurvs list. Randomly some survivors have a chance to survive
                for (int i = 1; i < deadsurvs.Count; i++) {
                    lpeople.text = lpeople.text + ", " + deadsurvs[i];
                }
            } else {
                lpeople.text = langdata[118] + ": ---";   // People that lost is always blank, as all survivors are dead
            }

            if (lostguns.Count != 0) {
                lguns.text = langdata[45] + ": " + lostguns[0] + " " + langdata[40] + " " + lostgunslvls[0];  // Setting lost guns text with data based on lostguns list. Randomly some guns have a chance to survive (if touched survivors didn't die)
                for (int i = 1; i < lostguns.Count; i++) {
                    lguns.text = lguns.text + ", " + lostguns[i] + " " + langdata[40] + " " + lostgunslvls[i];
                }
            } else {
                lguns.text = langdata[45] + ": ---";  // Set lost guns blank if lostguns list is empty (rare scenario)
            }

            lmeds.text = startmeds.ToString();  // Setting lost medkits text from variable with medkits at start of raid
            lbullets.text = startbullets.ToString();  // Setting netx text lost bullets based on bullets at start of raid

            fpeople.text = langdata[118] + ": ---";   // Nobody found at the end
            fguns.text = langdata[45] + ": ---";      // No guns found at the end
            fbullets.text = "0"; ffood.text = "0"; fwater.text = "0"; fwood.text = "0"; fstone.text = "0"; fmetal.text = "0"; fmeds.text = "0"; // Nothing Found Everything is blank text.

            deadsurvs.Clear();         // Clearing intermediate data, which is not needed anymore
            lostguns.Clear();
            lostgunslvls.Clear();

            //Clear found and lost data, as everyone is dead, items gone is done but not displayed
            sql.NonQuery("DELETE FROM Raidguns");
            sql.NonQuery("DELETE FROM Raidpeople");

        } else {  // If somne people made it, starting data randomization process 

            if (deadsurvs.Count != 0) {
                lpeople.text = langdata[118] + ": " + deadsurvs[0];  // Setting names of dead survivors from data bassed in deadsurvs list
                for (int i = 1; i < deadsurvs.Count; i++) {
                    lpeople.text = lpeople.text + ", " + deadsurvs[i];
                }
            } else {
                lpeople.text = langdata[118] + ": ---";
            }

            if (lostguns.Count != 0) {
                lguns.text = langdata[45] + ": " + lostguns[0] + " " + langdata[40] + " " + lostgunslvls[0];  // Setting lost guns text with data based on lostguns list
                sql.NonQuery("DELETE FROM Raidguns WHERE Owner='" + EscapeSql(deadsurvs[0]) + "'");  // Deleting gun from db, as dead survivor touched it. Not needed anymore
                for (int i = 1; i < lostguns.Count; i++) {
                    if (Random.Range(0, 3) != 2) {
                        lguns.text = lguns.text + ", " + lostguns[i] + " " + langdata[40] + " " + lostgunslvls[i];  // Setting lost guns text with data based on lostguns list
                        sql.NonQuery("DELETE FROM Raidguns WHERE Owner='" + EscapeSql(deadsurvs[i]) + "'"); // Such gun have chacnce to survive, because survivor escaped death
                    }
                }
            } else {
                lguns.text = langdata[45] + ": ---";  // Set lost guns blank if lostguns list is empty (rare scenario, all people that died, had no guns)
            }

            lmeds.text = (startmeds - mymeds).ToString();  // Setting bufferized stack write-offs resources texts, to print them in end-of-raid UI
            lbullets.text = (startbullets - mybullets).ToString();

            bufbullets = 0;  // Setting bufferized resource-found data to 0, for occasional starting eratic values without my knowledge
            bufmeds = 0;
            buffood = 0;
            bufwater = 0;
            bufwood = 0;
            bufstone = 0;
            bufmetal = 0;

            for (int i = 0; i < peoplecount; i++) { // Setting bufferized resources as result of 'party' amount and resources ammount they can bring

                bufbullets = bufbullets + koeff * Random.Range(10, 50);  // Randomizing bullets in-between 10 and 50
                bufmeds = bufmeds + koeff * Random.Range(0, 2);          // Randomizing medkits in-between 0 and 1
                buffood = buffood + koeff * Random.Range(0, 2);          // Randomizing food in-between 0 and 2
                bufwater = bufwater + koeff * Random.Range(0, 2);        // Randomizing water in-between 0 and 2
                bufwood = bufwood + koeff * Random.Range(0, 6);          // Randomizing wood in-between 0 and 6
                bufstone = bufstone + koeff * Random.Range(0, 6);        // Randomizing stone in-between 0 and 6
                bufmetal = bufmetal + koeff * Random.Range(0, 6);        // Randomizing metal in-between 0 and 6

                if (Random.Range(0, 4) == 2) {
                    foundguns.Add(GunsArray[Random.Range(0, GunsArray.Length)]);
                    foundgunslvls.Add(Random.Range(1, 4).ToString());
                }

            }

            fbullets.text = bufbullets.ToString();  // Setting found bullets text
            fmeds.text = bufmeds.ToString();        // Setting found medkits text

            bufbullets = bufbullets + mybullets;  // Setting bufferized resources values, to print summary values in end-of-raid UI
            bufmeds = bufmeds + mymeds;

            fwater.text = bufwater.ToString();
            ffood.text = buffood.ToString();
            fwood.text = bufwood.ToString();
            fstone.text = bufstone.ToString();
            fmetal.text = bufmetal.ToString();

            newsurvname = null;  // Cleaning variables for overall new survivor data. Makes it non-random also.
            newsurvgun = null;
            newsurvgunlvl = null;

            if (foundguns.Count != 0) {
                fguns.text = langdata[45] + ": " + foundguns[0] + " " + langdata[40] + " " + foundgunslvls[0];  // Setting found guns text, based on found guns list
                sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + foundguns[0] + "', '" + foundgunslvls[0] + "', '0')");  // Adding found gun into a database, without owner
                for (int i = 1; i < foundguns.Count; i++) {
                    fguns.text = fguns.text + ", " + foundguns[i] + " " + langdata[40] + " " + foundgunslvls[i];
                    sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + foundguns[i] + "', '" + foundgunslvls[i] + "', '0')");
                }
            } else {
                fguns.text = langdata[45] + ": ---";  // Setting found guns empty, if baked list is empty (occasionaly)
            }

            if (dataload.BrainsCount()) {
                if (Random.Range(0,3) == 2) {  // Validating if brains are not null and happy RNG, for new survivors

                    //Creating 'new' survivor, setting his params, writing to database and then reloading people from database for this survivor to appear in character menu
                    newsurvname = GameObject.Find("Main Camera").GetComponent<Names>().NamesArray[Random.Range(0, 1218)];
                    newsurvgun = GunsArray[Random.Range(0, GunsArray.Length)];
                    newsurvgunlvl = Random.Range(1, 4).ToString();
                    sql.NonQuery("INSERT INTO Raidpeople (Name,Gun,Lvl,Skin) values ('" + EscapeSql(newsurvname) + "', '" + newsurvgun + "', '" + newsurvgunlvl + "', '" + Random.Range(1, 51).ToString() + "')");

                    fpeople.text = langdata[118] + ": " + newsurvname;  // Setting found people text, based on 'new' survivor name

                    // If nothing is written in the text, then new survivor's gun should be written, else it shoudl be added after .ToString()
                    if (fguns.text == (langdata[45] + ": ---")) {
                        fguns.text = langdata[45] + ": " + (newsurvgun) + " " + langdata[40] + " " + (newsurvgunlvl);
                        sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + newsurvgun + "', '" + newsurvgunlvl + "', '" + EscapeSql(newsurvname) + "')");
                    } else {
                        fguns.text = fguns.text + ", " + (newsurvgun) + " " + langdata[40] + " " + (newsurvgunlvl);
                        sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + newsurvgun + "', '" + newsurvgunlvl + "', '" + EscapeSql(newsurvname) + "')");
                    }
                    dataload.BrainsCount();
                } else {
                    fpeople.text = langdata[118] + ": ---";  // If RNG and brains unhappy, then for 'new' survivor, nothing is written in the found people text
                }
            } else {
                fpeople.text = langdata[118] + ": ---";  // If brains are null, then for 'new' survivor, nothing is written in the found people text
            }

            tbullets.text = (int.Parse(tbullets.text) + bufbullets).ToString();  // Adding bufferized resources count to the main game UI resouce stats
            tmeds.text = (int.Parse(tmeds.text) + bufmeds).ToString();          
            tfood.text = (int.Parse(tfood.text) + buffood).ToString();
            twater.text = (int.Parse(twater.text) + bufwater).ToString();
            twood.text = (int.Parse(twood.text) + bufwood).ToString();
            tstone.text = (int.Parse(tstone.text) + bufstone).ToString();
            tmetal.text = (int.Parse(tmetal.text) + bufmetal).ToString();

            deadsurvs.Clear();         // Clearing intermediate data, which is not needed anymore
            lostguns.Clear();
            lostgunslvls.Clear();
            foundguns.Clear();
            foundgunslvls.Clear();

            sql.NonQuery("INSERT INTO Guns SELECT * FROM Raidguns");        // Transefer raid guns to Guns table in database
            sql.NonQuery("INSERT INTO People SELECT * FROM Raidpeople");    // Transfer raid people to People table in database

            sql.NonQuery("DELETE FROM Raidguns");      // Clearing raid database guns, wich is transfered to Guns table
            sql.NonQuery("DELETE FROM Raidpeople");    // Clearing raid database people, wich is transfered to People table

        }

        dead = dead - peoplecount;
        killed = Mathf.RoundToInt((killed - zombiehealth) / 200);
        dataload.killed = dataload.killed + killed;
        dataload.dead = dataload.dead + dead;
        sql.NonQuery("UPDATE Progress set Value='" + dataload.killed.ToString() + "' WHERE Name='Killed'");
        sql.NonQuery("UPDATE Progress set Value='" + dataload.dead.ToString() + "' WHERE Name='Dead'");

        dataload.WriteRes();                // Update game UI resources, peope, brains count in live game
        dataload.ReloadPeople();

        dataload.BrainsCount();

        raidmenu.RaidListClear();

        raidcanv.enabled = false;       //  Switch game UI to end of raid UI
        completecanv.enabled = true;

        GameObject.Find("Main Camera").GetComponent<DaysTimer>().stack = GameObject.Find("Main Camera").GetComponent<DaysTimer>().stack - 1;
        gameObject.SetActive(false);        // Disable this script on end,

    }
    public RaidMenu raidmenu;
    public Canvas completecanv, raidcanv; // UI menus. End and Raid        

}
