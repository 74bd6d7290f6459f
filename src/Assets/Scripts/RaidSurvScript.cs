/*
 * Raid survivor
 */
using UnityEngine;
using System.Collections;

public class RaidSurvScript : MonoBehaviour {

    public int shealth = 100;

    public string survname;

    /// <summary>
    /// Set once the survivor runs out of medkits, so Update starts Die only once even though
    /// shealth stays at or below zero.
    /// </summary>
    private bool dead;

    void Update () {

        //// Survivor death animation, lays down and disappears after survivor party looses.
        if (shealth <= 0 & !dead) {
            // A medkit count other than "0" revives the survivor; only an empty count leads to
            // death.
            if (GameObject.Find("Main Camera").GetComponent<NewRaid>().raidmedstext.text != "0") {
                // Takes one medkit from the shared counter text, e.g. "3" becomes "2", then
                // restores full health.
                GameObject.Find("Main Camera").GetComponent<NewRaid>().raidmedstext.text = (int.Parse(GameObject.Find("Main Camera").GetComponent<NewRaid>().raidmedstext.text) - 1).ToString();
                shealth = 100;
            } else {
                dead = true;
                gameObject.tag = "SurvDead";
                StartCoroutine(Die());
            }
        }

    }

    /// <summary>
    /// Plays the death animation at half speed, removes the survivor from Raidpeople, and leaves
    /// their guns with owner '0'. It adds one to the dead count and stores it in Progress, frees a
    /// bed, then destroys the object after 0.2 seconds.
    /// </summary>
    IEnumerator Die() {
        gameObject.GetComponent<Animation>().Stop();
        gameObject.GetComponent<Animation>()["SurvDead"].enabled = true;
        gameObject.GetComponent<Animation>()["SurvDead"].speed = 0.5f;
        gameObject.GetComponent<Animation>().Play("SurvDead");
        GameObject.Find("Main Camera").GetComponent<NewRaid>().deadsurvs.Add(survname);
        GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("DELETE FROM Raidpeople WHERE Name='" + EscapeSql(survname) + "'");
        GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Raidguns set Owner = '0' where Owner = '" + EscapeSql(survname) + "'");
        GameObject.Find("Main Camera").GetComponent<NewRaid>().dead = GameObject.Find("Main Camera").GetComponent<NewRaid>().dead + 1;
        GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Progress set Value='" + GameObject.Find("Main Camera").GetComponent<NewRaid>().dead.ToString() + "' WHERE Name='Dead'");
        GameObject.Find("Main Camera").GetComponent<NewRaid>().beds = GameObject.Find("Main Camera").GetComponent<NewRaid>().beds + 1;
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    // Doubles single quotes so a value can be placed inside a quoted SQL literal
    private static string EscapeSql(string value) {
        // A name such as O'Neil becomes O''Neil; null is returned unchanged.
        return value == null ? null : value.Replace("'", "''");
    }

}
