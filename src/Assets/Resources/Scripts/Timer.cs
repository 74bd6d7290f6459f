/*
 * Counts down a build and applies its result. A DateTime accumulates frame time from its default
 * value, and while run is set the remaining minutes and seconds are the configured totals minus
 * its Minute and Second fields, which refresh the label and slider. When both reach zero,
 * CompleteBuild writes the effect to the database or the bullet counter, refreshes the matching
 * view, decrements DaysTimer.stack and deactivates the object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text counter;
    public Slider slider;
    public int minutesTimer = 14;
    public int secondsTimer = 59;
    DateTime timer = new DateTime();
    public bool run = false;
    public string building;
    public SQL sql;
    public Translate3 locale;
    private string[] langdata;

    private string[] temp;

    int minutesLeft;
    int secondsLeft;

    void Start()
    {
        sql = GameObject.Find("Main Camera").GetComponent<SQL>();
        locale = GameObject.Find("Main Camera").GetComponent<Translate3>();
        // Copies Translate3's array reference; Translate3 fills it in Awake, and its indices 37
        // and 38 supply the minute and second words.
        langdata = locale.langdata;
        // The default 14:59 gives a maxValue of 899 seconds.
        slider.maxValue = minutesTimer * 60 + secondsTimer;
        slider.value = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The clock advances even while run is false and is reset only in CompleteBuild, so time
        // before run is set counts toward the build.
        timer = timer.AddSeconds(Time.deltaTime);
        if (run)
        {
            minutesLeft = minutesTimer - timer.Minute;
            secondsLeft = secondsTimer - timer.Second;
            if (minutesLeft > 0)
            {
                counter.text = minutesLeft + " " + langdata[37] + " " + secondsLeft + " " + langdata[38];
            }
            else
            {
                counter.text = secondsLeft + " " + langdata[38];
            }
            // The slider shows elapsed seconds. After 65 s, Minute 1 and Second 5 leave 13 and 54,
            // so the value is 899 - 834 = 65.
            slider.value = slider.maxValue - (minutesLeft * 60 + secondsLeft);
            // Both values must be exactly zero, which by default happens while elapsed time reads
            // 14:59.
            if ((minutesLeft == 0) && (secondsLeft == 0))
                CompleteBuild();
        }
    }

    void CompleteBuild()
    {
        run = false;
        timer = new DateTime();
        if (building == "WoodenBlocks")
        {
            sql.NonQuery("UPDATE Defend set Type='Wood', Health='600' WHERE Name='Block'");
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReLoadBlocks();
        }
        else if (building == "StoneBlocks")
        {
            sql.NonQuery("UPDATE Defend set Type='Stone', Health='1200' WHERE Name='Block'");
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReLoadBlocks();
        }
        else if (building == "MetalBlocks")
        {
            sql.NonQuery("UPDATE Defend set Type='Iron', Health='1800' WHERE Name='Block'");
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReLoadBlocks();
        }
        else if (building == "SmallPins")
        {
            sql.NonQuery("UPDATE Defend set Type='1', Health='600' WHERE Name='Pin'");
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReLoadPins();
        }
        else if (building == "BigPins")
        {
            sql.NonQuery("UPDATE Defend set Type='2', Health='1200' WHERE Name='Pin'");
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReLoadPins();
        }
        else if (building == "CircularSaw")
        {
            sql.NonQuery("UPDATE Defend set Type='3', Health='1800' WHERE Name='Pin'");
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReLoadPins();
        }
        else if (building == "Bullets50")
        {
            Text bullets = GameObject.Find("BulletsCount").GetComponent<Text>();
            bullets.text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) + 50).ToString();
            GameObject.Find("Main Camera").GetComponent<DataLoad>().WriteRes();
        }
        else if (building == "Bullets100")
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) + 100).ToString();
            GameObject.Find("Main Camera").GetComponent<DataLoad>().WriteRes();
        }
        else
        {
            // Any other name is treated as a Buildings column: its count is read, incremented and
            // written back, and the build menu recounts.
            temp = null;
            temp = sql.Query("SELECT " + building + " from Buildings", 1);
            sql.UpdateDB("Buildings", building, (int.Parse(temp[0]) + 1).ToString());
            GameObject.Find("BuildingCanvas").GetComponent<BuildMenu>().BuildCount();
            if (building == "SingleBed")
                GameObject.Find("Main Camera").GetComponent<DataLoad>().BrainsCount();
        }
        // Runs after every branch, including a skipped build, before the object deactivates.
        GameObject.Find("Main Camera").GetComponent<DaysTimer>().stack--;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Completes at once only for non-premium players when Ads() returns true; because &amp;&amp;
    /// short-circuits, Ads() is not called for premium players.
    /// </summary>
    public void SkipBuild() {
        if (!GameObject.Find("Main Camera").GetComponent<InGameUI>().premium && GameObject.Find("Main Camera").GetComponent<InGameUI>().Ads())
        {
            CompleteBuild();
        }
    }
}
