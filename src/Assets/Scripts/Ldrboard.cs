/*
 * Fills the leaderboard screen and opens the platform's score and achievement screens. LoadLocal
 * clears the existing rows and reads the Records table through sql as six separate column queries
 * sorted by Score, highest first. It builds one row per returned name, treating index i in every
 * array as the same record. LoadGlobal reports the top score from those arrays, so LoadLocal must
 * run before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ldrboard : MonoBehaviour {

    public GameObject record;
    public GameObject temprecord;
    public SQL sql;
    public RectTransform content;
    private string[] names;
    private string[] heads;
    private string[] days;
    private string[] kills;
    private string[] dies;
    private string[] scores;
    GameObject[] records;
    private int rowscount;

    public void LoadLocal()
    {
        ClearRecords();
        rowscount = System.Convert.ToInt32(sql.Query("SELECT COUNT(*) FROM Records", 1)[0]);

        // Each row takes about 40 units, so the scroll area only grows past five rows; for
        // example, 12 rows give a height of 480.
        if (rowscount > 5)
        {
            content.offsetMax = new Vector2(0, rowscount * 40);
        }
        content.offsetMin = new Vector2(0, 0);




        //names
        names = null;
        names = sql.MassQuery("SELECT Name from Records ORDER BY Score DESC", 30);

        //heads
        heads = null;
        heads = sql.MassQuery("SELECT Head from Records ORDER BY Score DESC", 30);

        //days
        days = null;
        days = sql.MassQuery("SELECT Days from Records ORDER BY Score DESC", 30);

        //killed
        kills = null;
        kills = sql.MassQuery("SELECT Killed from Records ORDER BY Score DESC", 30);

        //died
        dies = null;
        dies = sql.MassQuery("SELECT Dead from Records ORDER BY Score DESC", 30);

        //scores
        scores = null;
        scores = sql.MassQuery("SELECT Score from Records ORDER BY Score DESC", 30);



        for (int i = 0; i < names.Length; i++)
        {
            // A null name marks the end of the results and stops the loop early.
            if (names[i] == null)
            {
                break;
            }
            temprecord = Instantiate(record, record.transform.position, record.transform.rotation);
            temprecord.GetComponent<Record>().pos.text = (i + 1) + "";
            temprecord.GetComponent<Record>().headid = System.Convert.ToInt32(heads[i]);
            temprecord.GetComponent<Record>().playername.text = names[i];
            temprecord.GetComponent<Record>().days.text = days[i];
            temprecord.GetComponent<Record>().killed.text = kills[i];
            temprecord.GetComponent<Record>().died.text = dies[i];
            temprecord.GetComponent<Record>().score.text = scores[i];
            temprecord.transform.SetParent(content);
            temprecord.transform.localScale = new Vector3(1f, 1f, 1f);
            // Rows stack downward 39.3 units apart, so the third row (i = 2) sits at y = -78.6.
            temprecord.transform.localPosition = new Vector3(0f, -39.3f*i, 0f);
        }
    }

    public void LoadGlobal()
    {
        GameObject.Find("Main Camera").GetComponent<MainMenu>().click.Play();

        // The score is reported only when the second column of the Highscore row equals "1". The
        // flag is reset to 0 only in the success callback, so a failed report is tried again next
        // time.
        if (sql.Query("SELECT * from Progress WHERE Name='Highscore'", 2)[1] == "1")
        {
            Social.ReportScore(System.Convert.ToInt32(scores[0]), "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
            {
                if (success == true)
                {
                    sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Highscore'");
                }
            });
        }

        // The leaderboard opens without waiting for the report callback.
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
    }

    public void LoadAchs()
    {
        GameObject.Find("Main Camera").GetComponent<MainMenu>().click.Play();
        Social.ShowAchievementsUI();
    }

    public void ClearRecords()
    {
        records = GameObject.FindGameObjectsWithTag("Record");

        for (int i = 0; i < records.Length; i++)
        {
            // Destroy takes effect at the end of the frame, and rows created after the tag search
            // are not in the array, so the new rows from LoadLocal survive.
            Destroy(records[i]);
        }
    }

}
