/*
 * Builds the home scene from the SQL save data. Start first settles a pending raid, then fills the
 * resource and population labels and reads the progress counters and settings. It then either
 * enables the day timer or sets up and enables zombie spawning, and finally places the player,
 * block and pins. Each Load method writes level, sprites or health into a prefab's components and
 * then instantiates a copy; its ReLoad or Reload partner destroys the tagged objects in the scene
 * and calls the loader again. Most methods reuse the temp array, so a result must be read before
 * the next query replaces it.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class DataLoad : MonoBehaviour
{
    public GameObject PlayerwithDragunov, PlayerwithM21, PlayerwithRemington,
                      SAK47, SDE, SDragunov, SGlock, SIngram, SIthaca,
                      SM16, SM21, SMakarov, SMossberg, SMP5, SRemington, SWinchester;
    GameObject Player, Surv;
    public Button skipbutton;
    public Transform PlayerPoint, BlockPoint, PinsPoint;
    public Transform[] SurvPoint;
    public GameObject Block, Pins1, Pins2, Pins3; // From "Defend"

    public SQL sql;
    SpriteRenderer[] bodyparts;
    public AudioListener Sounds;
    public AudioSource Music;

    string headID, bodyID, legsID, gun, lvl, raidbullets, raidmeds;
    public int day, completed, actions;
    public Text daystext;
    public int killed, dead;
    public int raidtime;
    string[] temp, temp2, names;
    public Text bullets, food, water, wood, stone, metal, med;
    public Text brains;

    BlockScript blockScript;
    PinsScript pinsScript;

    byte[] decodedBytes;

    void Start()
    {
        // Keeps the device screen from sleeping while this scene is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        skipbutton.gameObject.SetActive(false);

        gameObject.GetComponent<DaysTimer>().buildb.enabled = false;
        gameObject.GetComponent<DaysTimer>().survb.enabled = false;
        gameObject.GetComponent<DaysTimer>().gunsb.enabled = false;
        gameObject.GetComponent<DaysTimer>().changeb.enabled = false;
        gameObject.GetComponent<DaysTimer>().raidb.enabled = false;

        // Rows in Raidpeople mean a raid is pending, and only the first name is used to decide its
        // outcome.
        if (int.Parse(sql.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0]) > 0)
        {
            string raidName = sql.Query("SELECT Name FROM Raidpeople",1)[0];
            // If that name is absent from People, the raid group's guns are returned and the two
            // people tables are merged; otherwise both raid tables are simply cleared.
            if (int.Parse(sql.Query("SELECT COUNT(*) FROM People WHERE Name='" + EscapeSql(raidName) + "'", 1)[0]) == 0)
            {
                sql.NonQuery("INSERT INTO Guns SELECT * FROM Raidguns");
                sql.NonQuery("DELETE FROM Raidguns");
                // Raidpeople is used as staging: People is appended to it, People is emptied, and
                // then everything is copied back. People ends up with both groups and Raidpeople
                // ends up empty.
                sql.NonQuery("INSERT INTO Raidpeople SELECT * FROM People");
                sql.NonQuery("DELETE FROM People");
                sql.NonQuery("INSERT INTO People SELECT * FROM Raidpeople");
                sql.NonQuery("DELETE FROM Raidpeople");
                
                temp = null;
                temp = sql.Query("SELECT * from Resources", 7);

                // The carried amounts are stored in PlayerPrefs as Base64 of UTF-8 decimal text,
                // so they must decode and parse as integers.
                decodedBytes = Convert.FromBase64String(PlayerPrefs.GetString("bullets"));
                raidbullets = Encoding.UTF8.GetString(decodedBytes);
                decodedBytes = Convert.FromBase64String(PlayerPrefs.GetString("meds"));
                raidmeds = Encoding.UTF8.GetString(decodedBytes);

                // temp[0] is Bullets and temp[6] is Med, in the column order LoadRes also relies
                // on; for example, 40 stored plus 12 carried gives 52.
                sql.NonQuery("UPDATE Resources set Bullets='" + (int.Parse(temp[0])+int.Parse(raidbullets)).ToString() +
                                    "', Med='" + (int.Parse(temp[6])+int.Parse(raidmeds)).ToString()+ "'");
            }
            else
            {
                sql.NonQuery("DELETE FROM Raidguns");
                sql.NonQuery("DELETE FROM Raidpeople");
            }
        }

        LoadRes();
        LoadPeople();
        temp = null;
        // Each Progress row is a name and value pair, and temp[1] holds the value.
        temp = sql.Query("SELECT * from Progress WHERE Name='Killed'", 2);
        killed = int.Parse(temp[1]);
        temp = null;
        temp = sql.Query("SELECT * from Progress WHERE Name='Dead'", 2);
        dead = int.Parse(temp[1]);
        temp = null;
        temp = sql.Query("SELECT * from Progress WHERE Name='Day'", 2);
        day = int.Parse(temp[1]);
        temp = null;
        temp = sql.Query("SELECT * from Progress WHERE Name='Completed'", 2);
        completed = int.Parse(temp[1]);
        temp = null;
        temp = sql.Query("SELECT * from Progress WHERE Name='Raidtime'", 2);
        raidtime = int.Parse(temp[1]);
        temp = null;
        temp = sql.Query("SELECT * from Settings", 4);
        // Settings column 0 set to "0" turns off the AudioListener. Column 3 chooses the track,
        // and column 1 is checked further down.
        if (temp[0] == "0")
        {
            Sounds.enabled = false;
        }

        // Values other than "1" to "3" leave Music.clip as assigned in the scene.
        switch (temp[3])
        {
            case "1":
                Music.clip = Resources.Load<AudioClip>("forest");
                Music.volume = 1f;
                break;
            case "2":
                Music.clip = Resources.Load<AudioClip>("epic");
                Music.volume = 0.5f;
                break;
            case "3":
                Music.clip = Resources.Load<AudioClip>("ska");
                Music.volume = 0.5f;
                break;
        }

        daystext.text = gameObject.GetComponent<Translate3>().langdata[22]+" "+day.ToString();
        gameObject.GetComponent<DaysTimer>().day = day;
        // completed == 1 means the day's fight is done, so only the day timer runs; otherwise
        // spawning is configured for this day.
        if (completed == 1)
        {
            gameObject.GetComponent<DaysTimer>().enabled = true;
        }
        else
        {
            if (day == 1)
            {
                gameObject.GetComponent<Spawn>().maxamount = 5;
            }
            else
            {
                // Day 4, for example, gives up to 20 zombies with 10*4+50 = 90 health each.
                gameObject.GetComponent<Spawn>().maxamount = 5 * day;
            }
            gameObject.GetComponent<Spawn>().zhealth = 10 * day + 50;
            gameObject.GetComponent<Spawn>().enabled = true;
            // temp still holds the Settings row here, so no query may be added between the
            // Settings read and this check. Column 1 set to "0" keeps music off during the fight.
            if (temp[1] == "0")
            {
                Music.Stop();
            }
            else
            {
                Music.Play();
            }
        }
        // These run last, after the spawn or timer state is set.
        LoadPlayer();
        LoadBlocks();
        LoadPins();
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a SQL '…' literal; for example, O'Neil
    /// becomes O''Neil. Null is returned unchanged.
    /// </summary>
    static string EscapeSql(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }

    public void LoadBlocks()
    {
        temp = null;
        // Defend rows hold name, type and current health.
        temp = sql.Query("SELECT * from Defend WHERE Name='Block'", 3);
        blockScript = Block.GetComponent<BlockScript>();
        blockScript.type = temp[1];
        blockScript.curhealth = int.Parse(temp[2]);
        if (blockScript.curhealth > 0)
        {
            // A block at 0 health or below is not placed. The type and health were written to the
            // Block prefab's script, so the copy starts with them.
            Instantiate(Block, BlockPoint.position, BlockPoint.rotation);
        }
    }

    public void ReLoadBlocks()
    {
        GameObject block = GameObject.FindGameObjectWithTag("Block");
        // Destroy takes effect at the end of the frame, so the old block is still present while
        // LoadBlocks places the new one.
        Destroy(block);
        LoadBlocks();
    }

    public void LoadPins()
    {
        // LOAD PINS
        temp = null;
        temp = sql.Query("SELECT * from Defend WHERE Name='Pin'", 3);
        // temp[1] both chooses which pins prefab is used and is stored as its type; other values
        // place no pins.
        switch(temp[1])
        {
            case "1":
                pinsScript = Pins1.GetComponent<PinsScript>();
                pinsScript.type = temp[1];
                pinsScript.curhealth = int.Parse(temp[2]);
                if (pinsScript.curhealth > 0)
                {
                    Instantiate(Pins1, PinsPoint.position, PinsPoint.rotation);
                }
                break;
            case "2":
                pinsScript = Pins2.GetComponent<PinsScript>();
                pinsScript.type = temp[1];
                pinsScript.curhealth = int.Parse(temp[2]);
                if (pinsScript.curhealth > 0)
                {
                    Instantiate(Pins2, PinsPoint.position, PinsPoint.rotation);
                }
                break;
            case "3":
                pinsScript = Pins3.GetComponent<PinsScript>();
                pinsScript.type = temp[1];
                pinsScript.curhealth = int.Parse(temp[2]);
                if (pinsScript.curhealth > 0)
                {
                    Instantiate(Pins3, PinsPoint.position, PinsPoint.rotation);
                }
                break;
        }
    }

    public void ReLoadPins()
    {
        GameObject pins = GameObject.FindGameObjectWithTag("Pins");
        Destroy(pins);
        LoadPins();
    }

    public void LoadRes()
    {
        temp = null;
        // Columns 0 to 6 map to bullets, food, water, wood, stone, metal and med, the same order
        // WriteRes writes.
        temp = sql.Query("SELECT * from Resources", 7);
        bullets.text = temp[0];
        food.text = temp[1];
        water.text = temp[2];
        wood.text = temp[3];
        stone.text = temp[4];
        metal.text = temp[5];
        med.text = temp[6];

        string beds = sql.Request("Buildings", "SingleBed");
        temp2 = null;
        temp2 = sql.Query("SELECT COUNT(*) FROM People", 1);
        // The label shows people plus one (the player) over beds plus 3; for example, 2 people and
        // 1 bed give "3/4".
        brains.text = (int.Parse(temp2[0]) + 1) + "/" + (int.Parse(beds) + 3).ToString();
    }

    public void WriteRes()
    {
        temp = null;
        // Writes the current label texts back as the stored resources, with each value escaped for
        // the quoted literal.
        sql.NonQuery("UPDATE Resources set Bullets='" + EscapeSql(bullets.text) + "', Food='" + EscapeSql(food.text) + "', Water='" + EscapeSql(water.text) +
            "', Wood='" + EscapeSql(wood.text) + "', Stone='" + EscapeSql(stone.text) + "', Metal='" + EscapeSql(metal.text) + "', Med='" + EscapeSql(med.text) + "'");
    }
    public void LoadPeople()
    {
        names = null;
        int amount = 3;
        // MassQuery with 3 is used here to fetch up to three names, and amount is capped at the
        // number returned, so at most three survivors are placed.
        names = sql.MassQuery("SELECT Name from People", 3);
        if(names.Length<amount)
        {
            amount = names.Length;
        }

        for(int i=0; i<amount;i++)
        {
            if (names[i] != null)
            {
                temp = null;
                // A People row gives the gun name in temp[1], its level in temp[2] and the
                // appearance folder in temp[3].
                temp = sql.Query("SELECT * from People WHERE Name='" + EscapeSql(names[i]) + "'", 4);
                switch (temp[1])
                {
                    case "AK47":
                        Surv = SAK47;
                        Surv.GetComponent<AK47>().lvl = int.Parse(temp[2]);
                        break;
                    case "DE":
                        Surv = SDE;
                        Surv.GetComponent<DE>().lvl = int.Parse(temp[2]);
                        break;
                    case "Dragunov":
                        Surv = SDragunov;
                        Surv.GetComponent<Dragunov>().lvl = int.Parse(temp[2]);
                        break;
                    case "Glock":
                        Surv = SGlock;
                        Surv.GetComponent<Glock>().lvl = int.Parse(temp[2]);
                        break;
                    case "Ingram":
                        Surv = SIngram;
                        Surv.GetComponent<Ingram>().lvl = int.Parse(temp[2]);
                        break;
                    case "Ithaca":
                        Surv = SIthaca;
                        Surv.GetComponent<Ithaca>().lvl = int.Parse(temp[2]);
                        break;
                    case "M16":
                        Surv = SM16;
                        Surv.GetComponent<M16>().lvl = int.Parse(temp[2]);
                        break;
                    case "M21":
                        Surv = SM21;
                        Surv.GetComponent<M21>().lvl = int.Parse(temp[2]);
                        break;
                    case "Makarov":
                        Surv = SMakarov;
                        Surv.GetComponent<Makarov>().lvl = int.Parse(temp[2]);
                        break;
                    case "Mossberg":
                        Surv = SMossberg;
                        Surv.GetComponent<Mossberg>().lvl = int.Parse(temp[2]);
                        break;
                    case "MP5":
                        Surv = SMP5;
                        Surv.GetComponent<MP5>().lvl = int.Parse(temp[2]);
                        break;
                    case "Remington":
                        Surv = SRemington;
                        Surv.GetComponent<Remington>().lvl = int.Parse(temp[2]);
                        break;
                    case "Winchester":
                        Surv = SWinchester;
                        Surv.GetComponent<Winchester>().lvl = int.Parse(temp[2]);
                        break;
                }

                // These writes change the chosen prefab itself, so each copy made below takes the
                // name, level and sprites set in this iteration.
                Surv.GetComponent<SurvScript>().survname = names[i];
                bodyparts = null;
                bodyparts = Surv.GetComponentsInChildren<SpriteRenderer>();
                for (int i2 = 0; i2 < bodyparts.Length; i2++)
                {
                    switch (bodyparts[i2].name)
                    {
                        case "Head":
                            // Each child SpriteRenderer is matched by object name and given the
                            // sprite of the same name from this survivor's appearance folder.
                            bodyparts[i2].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Head");
                            break;
                        case "Arm-1":
                            bodyparts[i2].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Arm-1");
                            break;
                        case "Arm-2":
                            bodyparts[i2].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Arm-2");
                            break;
                        case "Body":
                            bodyparts[i2].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Body");
                            break;
                        case "Leg-1":
                            bodyparts[i2].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Leg-1");
                            break;
                        case "Leg-2":
                            bodyparts[i2].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Leg-2");
                            break;
                    }
                }

                // SurvPoint needs at least as many entries as survivors placed, since index i
                // selects the spawn point.
                Instantiate(Surv, SurvPoint[i].position, SurvPoint[i].rotation);
            }
        }
    }

    public void ReloadPeople()
    {
        // Every tagged survivor is removed before LoadPeople places the current list again.
        GameObject[] survs = GameObject.FindGameObjectsWithTag("Surv");
        for (int i = 0; i < survs.Length; i++)
        {
            Destroy(survs[i]);
        }
        LoadPeople();
    }

    public void LoadPlayer()
    {
        temp = null;
        // The Player row holds the head, body and legs appearance IDs in temp[1] to temp[3], the
        // gun in temp[4] and its level in temp[5].
        temp = sql.Query("SELECT * from Player", 6);
        headID = temp[1];
        bodyID = temp[2];
        legsID = temp[3];
        gun = temp[4];
        lvl = temp[5];

        // Only Dragunov, Remington and M21 select a player prefab.
        switch (gun)
        {
            case "Dragunov":
                Player = PlayerwithDragunov;
                Player.GetComponent<PDragunov>().lvl = int.Parse(lvl);
                break;
            case "Remington":
                Player = PlayerwithRemington;
                Player.GetComponent<PRemington>().lvl = int.Parse(lvl);
                break;
            case "M21":
                Player = PlayerwithM21;
                Player.GetComponent<PM21>().lvl = int.Parse(lvl);
                break;
        }
        bodyparts = null;
        bodyparts = Player.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < bodyparts.Length; i++)
        {
            // The head sprite comes from headID, the arms and body from bodyID, and both legs from
            // legsID.
            switch (bodyparts[i].name)
            {
                case "Head":
                    bodyparts[i].sprite = Resources.Load<Sprite>("Characters/People/" + headID + "/Head");
                    break;
                case "Arm-1":
                    bodyparts[i].sprite = Resources.Load<Sprite>("Characters/People/" + bodyID + "/Arm-1");
                    break;
                case "Arm-2":
                    bodyparts[i].sprite = Resources.Load<Sprite>("Characters/People/" + bodyID + "/Arm-2");
                    break;
                case "Body":
                    bodyparts[i].sprite = Resources.Load<Sprite>("Characters/People/" + bodyID + "/Body");
                    break;
                case "Leg-1":
                    bodyparts[i].sprite = Resources.Load<Sprite>("Characters/People/" + legsID + "/Leg-1");
                    break;
                case "Leg-2":
                    bodyparts[i].sprite = Resources.Load<Sprite>("Characters/People/" + legsID + "/Leg-2");
                    break;
            }
        }
        Instantiate(Player, PlayerPoint.position, PlayerPoint.rotation);

    }

    public void ReloadPlayer()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < players.Length; i++)
        {
            Destroy(players[i]);
        }
        LoadPlayer();
    }

    public bool BrainsCount()
    {
        // Refreshes the same label as LoadRes before deciding.
        string beds = sql.Request("Buildings", "SingleBed");
        temp2 = null;
        temp2 = sql.Query("SELECT COUNT(*) FROM People", 1);
        brains.text = (int.Parse(temp2[0]) + 1) + "/" + (int.Parse(beds) + 3).ToString();
        int raidpeople = int.Parse(sql.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0]);

        // Returns true while a slot is free: beds plus 2 minus people at home and on a raid must
        // be positive. The player is left out here but counted in the label's beds plus 3. For
        // example, 1 bed, 2 people and 0 raiders give 3 - 2 = 1, so true; with 3 people the result
        // is false.
        if ((int.Parse(beds) + 2) - (int.Parse(temp2[0])+raidpeople) > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
