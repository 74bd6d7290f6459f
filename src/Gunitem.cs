/*
 * Swaps weapons between two holders: the one whose gun is being changed (the mygun fields) and the
 * one shown on this item's labels. It rewrites the Player or People rows of both holders, hands
 * ownership of matching Guns rows each way, then reloads data, clears the gun list, closes and
 * reopens the survivors panel and hides the change-gun canvas.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Gunitem : MonoBehaviour
{
    public Text gunname;
    public Text gunlvl;
    public Text gunowner;
    public Text btext;

    public string mygunname;
    public string mygunlvl;
    public string mygunowner;

    public string gunname1;
    public string gunlvl1;
    public string gunowner1;

    public SQL sql;
    public Canvas cgcanvas;
    public Canvas survscanvas;
    public Button cgbutton;
    public InGameUI ingameui;

    /// <summary>
    /// The references fetched below overwrite any set in the Inspector.
    /// </summary>
    public void GunChangeButton()
    {
        GameObject.Find("Main Camera").GetComponent<InGameUI>().click.Play();
        sql = GameObject.Find("Main Camera").GetComponent<SQL>();
        cgcanvas = GameObject.Find("ChangeGunCanvas").GetComponent<Canvas>();
        ingameui = GameObject.Find("Main Camera").GetComponent<InGameUI>();
        // Both localized level prefixes are stripped so only the number is stored and matched
        // against the Lvl column.
        mygunlvl = mygunlvl.Replace("Ур. ", string.Empty);
        mygunlvl = mygunlvl.Replace("Lvl ", string.Empty);
        gunname1 = gunname.text;
        // A '---' label marks an unowned gun, which is stored as owner '0'.
        if (gunowner.text == "---")
        {
            gunowner1 = "0";
        } else
        {
            gunowner1 = gunowner.text;
        }
        gunlvl1 = gunlvl.text.Replace("Ур. ", string.Empty);
        gunlvl1 = gunlvl1.Replace("Lvl ", string.Empty);
        // The Player update has no WHERE clause, so every Player row gets the new gun.
        if (mygunowner == "Player")
        {
            sql.NonQuery("UPDATE Player set Gun = '" + EscapeSql(gunname1) + "', Lvl = '" + EscapeSql(gunlvl1) + "'");         
            sql.NonQuery("UPDATE People set Gun = '" + EscapeSql(mygunname) + "', Lvl = '" + EscapeSql(mygunlvl) + "' WHERE Name = '" + EscapeSql(gunowner1) + "'");
            // Order matters: every Guns row matching mygun's owner, name and level moves first,
            // then LIMIT 1 moves only one row of the other gun back, so extra copies of it stay
            // with their holder.
            sql.NonQuery("UPDATE Guns set Owner = '" + EscapeSql(gunowner1) + "' WHERE Owner = '" + EscapeSql(mygunowner) + "' AND Gun='" + EscapeSql(mygunname) + "' AND Lvl='" + EscapeSql(mygunlvl) + "'");
            sql.NonQuery("UPDATE Guns set Owner = '" + EscapeSql(mygunowner) + "' WHERE rowid in (SELECT rowid FROM Guns WHERE Owner = '" + EscapeSql(gunowner1) + "' AND Gun='" + EscapeSql(gunname1) + "' AND Lvl='" + EscapeSql(gunlvl1) + "' ORDER BY Gun ASC LIMIT 1)");           
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReloadPeople();
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReloadPlayer();
        } else
        {
            sql.NonQuery("UPDATE People set Gun = '" + EscapeSql(gunname1) + "', Lvl = '" + EscapeSql(gunlvl1) + "' WHERE Name = '" + EscapeSql(mygunowner) + "'");         
            sql.NonQuery("UPDATE People set Gun = '" + EscapeSql(mygunname) + "', Lvl = '" + EscapeSql(mygunlvl) + "' WHERE Name = '" + EscapeSql(gunowner1) + "'");
            sql.NonQuery("UPDATE Guns set Owner = '" + EscapeSql(gunowner1) + "' WHERE Owner = '" + EscapeSql(mygunowner) + "' AND Gun='" + EscapeSql(mygunname) + "' AND Lvl='" + EscapeSql(mygunlvl) + "'");
            sql.NonQuery("UPDATE Guns set Owner = '" + EscapeSql(mygunowner) + "' WHERE rowid in (SELECT rowid FROM Guns WHERE Owner = '" + EscapeSql(gunowner1) + "' AND Gun='" + EscapeSql(gunname1) + "' AND Lvl='" + EscapeSql(gunlvl1) + "' ORDER BY Gun ASC LIMIT 1)");
            GameObject.Find("Main Camera").GetComponent<DataLoad>().ReloadPeople();
        }          
        // Runs only after all database writes, so the cleared list and reopened panel follow the
        // swap.
        GameObject.Find("ChangeGunCanvas").GetComponent<ChangeGun>().ClearGuns();
        ingameui.SurvsClose();
        ingameui.SurvsOpen();
        cgcanvas.enabled = false;      
    }

    private static string EscapeSql(string value)
    {
        // Doubles single quotes so each value fits inside a single-quoted SQL literal; null stays
        // null.
        return value == null ? null : value.Replace("'", "''");
    }
}
