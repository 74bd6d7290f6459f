/*
 * Localises the main menu. On Start it resolves the saved language; when the stored value is "0"
 * it picks RU or EN from the system language and saves that choice. ChangeLang loads the Language,
 * Help and Billing rows for a locale and copies fixed indices into the menu, settings,
 * leaderboard, music, reset, feedback and billing labels. RuLang and EnLang play the menu click,
 * save the new language and reapply it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Translate1 : MonoBehaviour {

    public SQL sql;
    public string[] langdata;
    public string[] helpdata;
    public string[] billingdata;
    private string lang;

    public Text main;
    public Text play;
    public Text settings;
    public Text help;
    public Text leader;
    public Text quit;
    public Text setthead;
    public Text sounds;
    public Text music;
    public Text son;
    public Text soff;
    public Text mon;
    public Text moff;
    public Text reset;
    public Text quittext;
    public Text leaderhead;
    public Text achs;
    public Text global;
    public Text leaderinfo;
    public Text musheader;
    public Text forest;
    public Text epic;
    public Text ska;
    public Text resetask;
    public Text resetok;

    public Text billbutton;
    public Text billtitle;
    public Text noadsbutton;
    public Text d1button;
    public Text d2button;
    public Text d3button;
    public Text noadstitle;
    public Text d1title;
    public Text d2title;
    public Text d3title;
    public Text noadscost;
    public Text d1cost;
    public Text d2cost;
    public Text d3cost;
    public Text sold;
    public Text restore;

    public Text feedtext;
    public Text feednottext;
    public Text feednevertext;
    public Text feedyestext;
    public Text leveltext;
    public Text levelhelp;
    public Text b1text;
    public Text privacytext;

    // Use this for initialization
    void Start () {
        lang = sql.Request("Settings", "Lang");
        // "0" means no choice has been made yet; any other stored value is passed straight to
        // ChangeLang.
        switch (lang) {
            case "0":
                // Only a Russian system language maps to RU; every other system language falls
                // back to EN.
                if (Application.systemLanguage == SystemLanguage.Russian)
                {
                    sql.UpdateDB("Settings", "Lang", "RU");
                    ChangeLang("RU");
                }
                else
                {
                    sql.UpdateDB("Settings", "Lang", "EN");
                    ChangeLang("EN");
                }
                break;
                default:
                ChangeLang(lang);
                break;
        }
    }

    public void ChangeLang(string locale)
    {
        langdata = null;
        // Quotes in the locale are doubled, and null becomes empty, so the value stays a single
        // SQL string literal. The reads below stay under the count passed here, up to index 127
        // for 128.
        langdata = sql.Query("SELECT * from Language WHERE Lang='" + (locale ?? "").Replace("'", "''") + "'", 128);
        main.text = langdata[1];
        play.text = langdata[2];
        settings.text = langdata[3];
        help.text = langdata[4];
        leader.text = langdata[5];
        quit.text = langdata[6];
        // Several labels share one entry: the settings header reuses 3, both on/off pairs reuse 9
        // and 10, and the leaderboard header reuses 5.
        setthead.text = langdata[3];
        sounds.text = langdata[7];
        music.text = langdata[8];
        son.text = langdata[9];
        soff.text = langdata[10];
        mon.text = langdata[9];
        moff.text = langdata[10];
        reset.text = langdata[11];
        quittext.text = langdata[12];
        leaderhead.text = langdata[5];
        leaderinfo.text = langdata[13];
        achs.text = langdata[123];
        global.text = langdata[15];

        // The music header and the level caption append a colon to the table text.
        musheader.text = langdata[91] + ":";
        forest.text = langdata[92];
        epic.text = langdata[93];
        ska.text = langdata[94];
        resetask.text = langdata[95];
        resetok.text = langdata[96];
        feedtext.text = langdata[124];
        feednottext.text = langdata[125];
        feednevertext.text = langdata[126];
        feedyestext.text = langdata[127];

        helpdata = null;
        // helpdata is only stored in its public field; no label here reads it.
        helpdata = sql.Query("SELECT * from Help WHERE Lang='" + (locale ?? "").Replace("'", "''") + "'", 19);
        billingdata = null;
        billingdata = sql.Query("SELECT * from Billing WHERE Lang='" + (locale ?? "").Replace("'", "''") + "'", 11);

        // Billing indices 1 to 10 fill the purchase panel. Index 4 is shared by all four buy
        // buttons, and index 3 by the three d titles.
        billbutton.text = billingdata[1];
        billtitle.text = billingdata[1];
        noadsbutton.text = billingdata[4];
        d1button.text = billingdata[4];
        d2button.text = billingdata[4];
        d3button.text = billingdata[4];
        noadstitle.text = billingdata[2];
        d1title.text = billingdata[3];
        d2title.text = billingdata[3];
        d3title.text = billingdata[3];
        noadscost.text = billingdata[6];
        d1cost.text = billingdata[7];
        d2cost.text = billingdata[8];
        d3cost.text = billingdata[9];
        sold.text = billingdata[10];
        restore.text = billingdata[5];

        leveltext.text = langdata[47] + ":";
        // Only an exact "RU" gets the Russian privacy, level-help and B1gger texts, which are
        // literals rather than table rows; every other locale gets English.
        if (locale == "RU")
        {
            privacytext.text = "Политика конфиденциальности";
            levelhelp.text = "С каждым убитым зомби вы увеличиваете свой уровень.\r\n\r\nУровень пересчитывается после каждой смерти главного героя.\r\n\r\nДанный уровень влияет на минимальный уровень оружия в игре(у главного героя, у новых выживших, у оружия, найденного в рейдах) и число ресурсов, находимых в рейдах.\r\n\r\nК примеру, дойдя до 4 уровня, вы начнете игру с оружием 4 уровня, к вам будут присоединяться выжившие с оружием 4 уровня и в рейдах вы будете находить оружие не ниже 4 уровня.";
            b1text.text = "B1gger - логическая игра, в которой игроку необходимо выбрать самое большое число из нескольких предложенных.\r\n\r\nЗвучит просто, но числа находятся в постоянном движении и по мере прохождения игры на игровой процесс оказывают влияние различные внешние факторы.";
        }
        else
        {
            privacytext.text = "Privacy Policy";
            levelhelp.text = "Every zombie killed by you boosts your level.\r\n\r\nYour level is recalculated after every death of the main character.\r\n\r\nThis level has an impact on the minimum weapon level in the game (of the main character, of new survived, of weapons found during raids) and the amount of resources found during raids.\r\n\r\nFor example, when you reach level 4, you start to play with weapons of level 4, you will be joined by the survived, who have weapons of level 4 and during raids you will find weapons of level 4.";
            b1text.text = "B1gger is a logical game, in which the player has to choose the largest number among several numbers.\r\n\r\nIt sounds simple but figures are continuously moving, and as you progress through the game the gameplay is influenced by different external factors.";
        }
    }

    /// <summary>
    /// The setting is written before it is applied, so the next Start restores the same language.
    /// </summary>
    public void RuLang() {
        GameObject.Find("Main Camera").GetComponent<MainMenu>().click.Play();
        sql.UpdateDB("Settings", "Lang", "RU");
        ChangeLang("RU");
    }

    public void EnLang() {
        GameObject.Find("Main Camera").GetComponent<MainMenu>().click.Play();
        sql.UpdateDB("Settings", "Lang", "EN");
        ChangeLang("EN");
    }
}
