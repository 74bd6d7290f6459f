/*
 * Fills the name-entry screen labels on Start. It reads the saved language, loads that Language
 * row with quotes doubled and null treated as empty, and copies indices 16 to 21, adding a colon
 * after the name caption.
 */
using UnityEngine;
using UnityEngine.UI;

public class Translate2 : MonoBehaviour {

    public Text title;
    public Text wtitle;
    public Text wtext;
    public Text nametext;
    public Text inputtext;
    public Text randbutt;
    public SQL sql;
    private string lang;
    private string[] langdata;

    // Use this for initialization
    void Start () {
        lang = sql.Request("Settings", "Lang");
        ChangeLang(lang);
    }

    public void ChangeLang(string locale) {
        langdata = null;
        langdata = sql.Query("SELECT * from Language WHERE Lang='" + (locale ?? "").Replace("'", "''") + "'", 22);
        title.text = langdata[16];
        nametext.text = langdata[17] + ":";
        inputtext.text = langdata[18];
        randbutt.text = langdata[19];
        wtitle.text = langdata[20];
        wtext.text = langdata[21];
    }
}
