/*
 * Runs the end-of-run screen: EndGame freezes time, shows why the run ended, reads the kill, death
 * and day counters from components on the main camera, stores a score record, updates lifetime
 * totals and the highscore flag, then resets the save tables for a fresh game. Label texts come
 * from the localized string array cached in Start, so Start must have run first. The share button
 * captures a screenshot and passes it, with a score message in the current language, to an Android
 * share chooser. GotoMain unfreezes time and leaves the scene.
 */
using Mono.Data.Sqlite;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public Canvas gameover;
    public string ScreenshotName = "screenshot.png";
    public Button share;
    public Button mainmenu;
    public Text info;
    public Text days;
    public Text killed;
    public Text dead;
    public Text score;
    public Text highscore;
    public SQL sql;
    public Translate3 locale;
    public bool gameended;
    private string[] temp;
    private string[] langdata;
    private int idays;
    private int ikilled;
    private int idead;
    private int iscore;
    private int totaldays;
    private int totalkilled;
    private int totaldead;
    private string playername;
    private string headid;
    // Use this for initialization
    private void Start()
    {
        // EndGame indexes this array, so a game-over call before Start would fail; the field holds
        // the same array reference as the locale component.
        langdata = locale.langdata;
    }
    public void EndGame(string reason)
    {
        gameObject.GetComponent<Canvas>().enabled = true;
        // A time scale of 0 pauses time-driven gameplay behind the screen; GotoMain sets it back
        // to 1.
        Time.timeScale = 0;
        // Any reason other than these three leaves the info label unchanged.
        switch (reason)
        {
            case "Food":
                info.text = langdata[62];
                break;
            case "Water":
                info.text = langdata[63];
                break;
            case "Zombie":
                info.text = langdata[64];
                break;
        }
        ikilled = GameObject.Find("Main Camera").GetComponent<DataLoad>().killed;
        idead = GameObject.Find("Main Camera").GetComponent<DataLoad>().dead;
        idays = GameObject.Find("Main Camera").GetComponent<DaysTimer>().day;
        // Score is days times (killed minus dead): 5 days, 12 killed and 2 dead give 5*12 - 5*2 =
        // 50; more deaths than kills makes it negative.
        iscore = idays * ikilled - idays * idead;
        temp = null;
        // Player is read here, before the reset below overwrites its name and head with '0';
        // indexes 0 and 1 of the result are used as name and head.
        temp = sql.Query("SELECT * from Player", 6);
        playername = temp[0];
        headid = temp[1];
        // Every value is written as a quoted literal, and only the two text fields go through
        // EscapeSql.
        sql.NonQuery("INSERT INTO Records (Name,Head,Days,Killed,Dead,Score) values ('" + EscapeSql(playername) + "','" + EscapeSql(headid) + "','" + idays.ToString() + "','" + ikilled.ToString() + "','" + idead.ToString() + "','" + iscore.ToString() + "')");
        killed.text = langdata[66] + ": " + ikilled.ToString();
        dead.text = langdata[67] + ": " + idead.ToString();
        days.text = langdata[68] + ": " + idays.ToString();
        score.text = langdata[69] + ": " + iscore.ToString();
        // The record for this run was already inserted above, so a count of 1 means it is the
        // first record and counts as a highscore by default.
        if (sql.Query("SELECT COUNT(*) FROM Records", 1)[0] == "1")
        {
            highscore.enabled = true;
            sql.NonQuery("UPDATE Progress set Value='1' WHERE Name='Highscore'");
        }
        else
        {
            // Compares the sixth value of the top row in the score-descending list with this run's
            // score as text; a tie with an earlier best also counts as a highscore.
            if (sql.Query("SELECT * FROM Records  ORDER BY Score DESC", 6)[5] == iscore.ToString())
            {
                highscore.enabled = true;
                sql.NonQuery("UPDATE Progress set Value='1' WHERE Name='Highscore'");
            }
            else
            {
                highscore.enabled = false;
            }
        }
        // Each lifetime total is a read-add-write on its Progress row, so that row must exist and
        // hold an integer or int.Parse throws.
        totaldays = int.Parse(sql.Query("SELECT * FROM Progress WHERE Name='Totaldays'", 2)[1]) + idays;
        sql.NonQuery("UPDATE Progress set Value='" + totaldays.ToString() + "' WHERE Name='Totaldays'");
        totalkilled = int.Parse(sql.Query("SELECT * FROM Progress WHERE Name='Totalkilled'", 2)[1]) + ikilled;
        sql.NonQuery("UPDATE Progress set Value='" + totalkilled.ToString() + "' WHERE Name='Totalkilled'");
        totaldead = int.Parse(sql.Query("SELECT * FROM Progress WHERE Name='Totaldead'", 2)[1]) + idead;
        sql.NonQuery("UPDATE Progress set Value='" + totaldead.ToString() + "' WHERE Name='Totaldead'");

        //Clean stats for new game
        sql.NonQuery("UPDATE Resources set Bullets='200', Food='10', Water='10', Wood='10', Stone='10', Metal='10', Med='10'");
        sql.NonQuery("UPDATE Buildings set SingleBed='0', CraftingTools='0', AnimalTrap='0', WaterFilter='0'");
        sql.NonQuery("UPDATE Defend set Type='Wood', Health='600' WHERE Name='Block'");
        sql.NonQuery("UPDATE Defend set Type='1', Health='600' WHERE Name='Pin'");
        sql.NonQuery("UPDATE Player set Name='0', Head='0', Body='0', Legs='0', Lvl='1'");
        sql.NonQuery("UPDATE Progress set Value='1' WHERE Name='Day'");
        sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Completed'");
        sql.NonQuery("UPDATE Progress set Value='3' WHERE Name='Actions'");
        sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Killed'");
        sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Dead'");
        sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Prenight'");
        sql.NonQuery("UPDATE Progress set Value='6' WHERE Name='Raidtime'");
        // These deletes have no WHERE clause, so every row of the four tables is removed.
        sql.NonQuery("DELETE FROM People");
        sql.NonQuery("DELETE FROM Guns");
        sql.NonQuery("DELETE FROM Raidpeople");
        sql.NonQuery("DELETE FROM Raidguns");
    }

    private static string EscapeSql(string value)
    {
        // Doubling each single quote lets the value sit inside a single-quoted SQL literal; null
        // is returned as null and concatenates as an empty string.
        return value == null ? null : value.Replace("'", "''");
    }

    public void GotoMain()
    {
        gameObject.GetComponent<Canvas>().enabled = false;
        // Undoes the freeze set in EndGame before loading build index 6.
        Time.timeScale = 1;
        SceneManager.LoadScene(6);
    }

    public void DoShare()
    {
        // Any language code other than RU gets the English message.
        if (locale.lang == "RU")
        {
            ShareScreenshotWithText("Мой счет в игре Лес Зомби: " + iscore.ToString() + ". Присоединяйтесь: https://play.google.com/store/apps/details?id=com.norravo.zombieforest");
        }
        else
        {
            ShareScreenshotWithText("My score in Zombie Forest: " + iscore.ToString() + ". Join me: https://play.google.com/store/apps/details?id=com.norravo.zombieforest");
        }
    }

    public void ShareScreenshotWithText(string text)
    {
        string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
        // The capture is given only the file name while the path passed on is built under
        // persistentDataPath, so both must refer to the same file.
        Application.CaptureScreenshot(ScreenshotName);

        // The url argument is never read by Share, and the empty subject becomes the chooser
        // title.
        Share(text, screenShotPath, string.Empty, string.Empty);
    }

    /// <summary>
    /// Builds an ACTION_SEND intent through the Java bridge, with the image as a file URI in
    /// EXTRA_STREAM and the text in EXTRA_TEXT, wraps it in a chooser and starts it from Unity's
    /// current activity.
    /// </summary>
    public void Share(string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", chooser);
    }
}
