/*
 * Localises the in-game screens from one Language row loaded in Awake, which makes langdata ready
 * for components such as Timer that read it in Start. ChangeLang takes no locale; it only copies
 * fixed indices from that cached array into the build, survivor, gun, pause, new-survivor and
 * game-over labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Translate3 : MonoBehaviour {

    public SQL sql;
    public string lang;

    public string[] langdata;

    public Text days;
    public Text info;
    public Text skip;
    public Text buildheader;
    public Text build1;
    public Text build1info;
    public Text build2;
    public Text build2info;
    public Text build3;
    public Text build3info;
    public Text build4;
    public Text build4info;

    public Text build5;
    public Text build5info;
    public Text build6;
    public Text build6info;
    public Text build7;
    public Text build7info;
    public Text build8;
    public Text build8info;
    public Text build9;
    public Text build9info;
    public Text build10;
    public Text build10info;
    public Text build11;
    public Text build11info;
    public Text build12;
    public Text build12info;

    public Text survtitle; 
    public Text changetitle;
    public Text changebutton;
    public Text changeheader1;
    public Text changeheader2;

    public Text gunstitle;
    public Text gunscost;
    public Text gunsbutton;
    public Text choosegun;

    public Text pausetitle;
    public Text resume;
    public Text mainmenu;
    public Text quitbutton;
    public Text quitinfo;

    public Text newsurvtitle;

    public Text gotitle;
    public Text highscore;

    public Text goinfo;
    public Text goshare;
    public Text gomm;

    // Use this for initialization
    void Awake () {
        // A null language becomes an empty string and quotes are doubled. The count 130 covers
        // every index read, the highest being 86 here and 38 in Timer.
        lang = sql.Request("Settings", "Lang");
        langdata = null;
        langdata = sql.Query("SELECT * from Language WHERE Lang='" + (lang ?? "").Replace("'", "''") + "'", 130);
        ChangeLang();
    }

    /// <summary>
    /// Calling this alone reapplies the same strings; showing another language needs langdata to be
    /// reloaded first.
    /// </summary>
    public void ChangeLang()
    {
        days.text = langdata[22];
        skip.text = langdata[24];
        buildheader.text = langdata[25];
        build1.text = langdata[26];
        build2.text = langdata[27];
        build3.text = langdata[28];
        build4.text = langdata[29];

        build5.text = langdata[72];
        build6.text = langdata[73];
        build7.text = langdata[74];
        build8.text = langdata[75];
        build9.text = langdata[76];
        build10.text = langdata[77];
        // Items 11 and 12 share caption 86 with amounts appended, matching the 50 and 100 that
        // Timer.CompleteBuild adds for Bullets50 and Bullets100.
        build11.text = langdata[86] + " 50";
        build12.text = langdata[86] + " 100";

        build1info.text = langdata[30];
        build2info.text = langdata[31];
        build3info.text = langdata[32];
        build4info.text = langdata[33];

        build5info.text = langdata[78];
        build6info.text = langdata[79];
        build7info.text = langdata[80];
        build8info.text = langdata[81];
        build9info.text = langdata[82];
        build10info.text = langdata[83];
        build11info.text = langdata[84];
        build12info.text = langdata[85];

        survtitle.text = langdata[39];
        changetitle.text = langdata[41];
        changebutton.text = langdata[44];
        changeheader1.text = langdata[42];
        changeheader2.text = langdata[43];

        gunstitle.text = langdata[45];
        gunsbutton.text = langdata[49];
        // The cost and choose-gun captions get a trailing colon.
        gunscost.text = langdata[48] + ":";
        choosegun.text = langdata[46] + ":";

        pausetitle.text = langdata[54];
        resume.text = langdata[55];
        // Indices 1, 6 and 12 are the same main-menu and quit entries that Translate1 uses, so
        // both scenes show identical wording.
        mainmenu.text = langdata[1];
        quitbutton.text = langdata[6];
        quitinfo.text = langdata[12];

        newsurvtitle.text = langdata[56];

        gotitle.text = langdata[61];
        highscore.text = langdata[65];

        goinfo.text = langdata[70];
        goshare.text = langdata[71];
        gomm.text = langdata[1];
    }
}
