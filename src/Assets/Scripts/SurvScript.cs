/*
 * Home survivor
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SurvScript : MonoBehaviour {

    public int shealth = 100;

    public string survname;

    /// <summary>
    /// Keeps Die from starting again on later frames while the body lies down.
    /// </summary>
    private bool dead;

    void Update () {

        //// Survivor uses a medkit from the home stock, or lays down and disappears.
        if (shealth <= 0 & !dead) {
            // Each medkit in the home stock gives one full revive to 100 health; a survivor keeps
            // reviving while the stock lasts.
            if (int.Parse(GameObject.Find("MedCount").GetComponent<Text>().text) > 0) {
                GameObject.Find("MedCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MedCount").GetComponent<Text>().text) - 1).ToString();
                shealth = 100;
            } else {
                dead = true;
                // The new tag takes the body out of searches for "Surv", such as RoomCheck's.
                gameObject.tag = "SurvDead";
                StartCoroutine(Die());
            }
        }

    }

    IEnumerator Die() {
        gameObject.GetComponent<Animation>().Stop();
        gameObject.GetComponent<Animation>()["SurvDead"].enabled = true;
        gameObject.GetComponent<Animation>()["SurvDead"].speed = 0.5f;
        gameObject.GetComponent<Animation>().Play("SurvDead");
        // Removes the survivor's row by name, so two people with the same name would both be
        // removed.
        GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("DELETE FROM People WHERE Name='" + EscapeSql(survname) + "'");
        // Any gun this survivor owned gets owner '0'.
        GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Guns set Owner = '0' where Owner = '" + EscapeSql(survname) + "'");
        GameObject.Find("Main Camera").GetComponent<DataLoad>().dead = GameObject.Find("Main Camera").GetComponent<DataLoad>().dead + 1;
        // The in-memory death count is written to the Progress row named Dead after it is
        // incremented.
        GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Progress set Value='" + GameObject.Find("Main Camera").GetComponent<DataLoad>().dead.ToString() + "' WHERE Name='Dead'");
        GameObject.Find("Main Camera").GetComponent<DataLoad>().BrainsCount();
        // The body stays 0.2 s so the death animation can begin before the object is destroyed.
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    // Doubles single quotes so a value can be placed inside a quoted SQL literal
    private static string EscapeSql(string value) {
        // Null stays null; it is not turned into an empty string.
        return value == null ? null : value.Replace("'", "''");
    }

}
