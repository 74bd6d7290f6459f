/*
 * Runs a gun upgrade panel. Gun names and levels come from the database into a dropdown. For the
 * selected gun, the panel shows current and next-level stats from per-gun linear formulas. An
 * upgrade spends wood, metal and one action, then starts a countdown on a slider object. LoadGuns
 * must run before ChangeGun or UpgradeGun, because both index gnames and glvls by the dropdown
 * value. The cost texts written by LoadGunsAttr are the same texts that Update compares and
 * UpgradeGun subtracts, so these UI fields also serve as the panel's shared state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunsMenu : MonoBehaviour
{
    /// <summary>
    /// Source of the Guns table rows; LoadGuns runs one query for names and one for levels through
    /// it.
    /// </summary>
    public SQL sql;
    public Image gunpic1;
    public Image gunpic2;
    public Text lvl1;
    public Text range1;
    public Text rate1;
    public Text clip1;
    public Text damage1;
    public Text lvl2;
    public Text range2;
    public Text rate2;
    public Text clip2;
    public Text damage2;
    /// <summary>
    /// Wood and metal cost of the next upgrade, written by LoadGunsAttr as whole numbers and parsed
    /// back with int.Parse in Update and UpgradeGun, so they must stay plain integers.
    /// </summary>
    public Text wood;
    public Text metal;
    /// <summary>
    /// The player's current wood and metal stock, held as text; Update compares them with the costs
    /// and UpgradeGun writes the reduced amounts back here.
    /// </summary>
    public Text woodcount;
    public Text metalcount;
    public Dropdown gunsdrop;
    public Canvas gunscanvas;
    public Button upgradegun;
    /// <summary>
    /// Carries the GunsTimer that runs an upgrade countdown; UpgradeGun fills its fields and then
    /// activates it.
    /// </summary>
    public GameObject gunsslider;
    /// <summary>
    /// Provides the localized string table; this panel reads entry 40 for the level word in
    /// dropdown entries, 47 for the level labels and 50 to 53 for the four stat labels.
    /// </summary>
    public Translate3 locale;
    /// <summary>
    /// Parallel arrays paired by index: entry i of glvls is read as the level of the gun named in
    /// entry i of gnames, and the dropdown option index selects both.
    /// </summary>
    string[] gnames, glvls;
    /// <summary>
    /// Assigned in Start; LoadGuns and LoadGunsAttr index it, so calling them before Start has run
    /// would hit a null array.
    /// </summary>
    string[] langdata;
    
    void Start()
    {
        langdata = locale.langdata;
    }

    /// <summary>
    /// Polls every frame while the panel's canvas is enabled, so the button follows changes in
    /// stock, cost or remaining actions without any explicit refresh call.
    /// </summary>
    void Update()
    {
        if (gunscanvas.enabled)
        {
            // Single & does not short-circuit, so all four parses and the camera lookup run every
            // frame. Example: wood stock "20" against cost "12" passes, but metal stock "14"
            // against cost "15" fails, so the button is disabled even with actions left.
            if (int.Parse(woodcount.text) >= int.Parse(wood.text) & int.Parse(metalcount.text) >= int.Parse(metal.text) & GameObject.Find("Main Camera").GetComponent<DaysTimer>().actions > 0)
            {
                // Enabling the Button component is what lets clicks reach UpgradeGun; that method
                // does no affordability check of its own.
                upgradegun.enabled = true;
            }
            else
            {
                upgradegun.enabled = false;
            }
        }
    }

    /// <summary>
    /// Rebuilds the dropdown from the database and then shows the stats of whichever option index
    /// the dropdown currently holds.
    /// </summary>
    public void LoadGuns()
    {
        gnames = null;
        // The loop below stops at the first null entry, so the returned array may be padded with
        // nulls past the real rows.
        gnames = sql.MassQuery("SELECT Gun from Guns", 100);
        glvls = null;
        glvls = sql.MassQuery("SELECT Lvl from Guns", 100);
        // Old options are removed first so repeated calls do not append duplicates.
        gunsdrop.options.Clear();
        for (int i=0; i<gnames.Length; i++)
        {
            // Stops at the first empty slot; any rows after a null name are not listed.
            if (gnames[i] == null)
            {
                break;
            }
            // Option text is name, localized level word, level, in that order, with single spaces
            // between.
            gunsdrop.options.Add(new Dropdown.OptionData(gnames[i] + " " + langdata[40] + " " + glvls[i]));
        }
        // Clearing and refilling the options does not refresh the visible caption, so it is set
        // here from the current selection in the same format as the options.
        gunsdrop.captionText.text = gnames[gunsdrop.value] + " " + langdata[40] + " " + glvls[gunsdrop.value];
        // Levels arrive as strings; a level that is not an integer makes int.Parse throw before
        // any stats are shown.
        LoadGunsAttr(gnames[gunsdrop.value], int.Parse(glvls[gunsdrop.value]));
    }

    /// <summary>
    /// Each case fills the left column with stats at gunlvl and the right column with stats at
    /// gunlvl + 1. Every stat follows base + step × (level − 1), and in every case step is 5% of
    /// base. The cost depends only on the current level. A name matching no case leaves all texts,
    /// sprites and scales from the previous gun unchanged.
    /// </summary>
    public void LoadGunsAttr(string gunname, int gunlvl)
    {
        switch (gunname)
        {
            case "Dragunov":
                // Entry 47 labels both level lines; the right column always shows one level
                // higher.
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl+1);
                // Scale is set in every case because the previous gun's scale would otherwise
                // carry over; pistols use 0.5, the MP5 0.8 and the Ingram 0.7.
                gunpic1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_dragunov_svd");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_dragunov_svd");
                // Worked example at level 3: range 1300 + 65 × 2 = 1430 now and 1300 + 65 × 3 =
                // 1495 next; damage 63 + 6.3 = 69.3 rounds to 69, and 63 + 9.45 = 72.45 rounds to
                // 72.
                range1.text = langdata[50] + ": " + Mathf.Round(1300 + 65 * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(10 + 0.5f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(63 + 3.15f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(1300 + 65 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(10 + 0.5f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(63 + 3.15f * gunlvl);
                // Rifle and shotgun costs are 8 + 4 × level wood and 10 + 5 × level metal; level 3
                // costs 20 wood and 25 metal. Integer sums still pass through Mathf.Round, whose
                // float result prints without decimals, so int.Parse can read the text later.
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
            case "M21":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_m21_sniper");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_m21_sniper");
                range1.text = langdata[50] + ": " + Mathf.Round(900 + 45 * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(20 + 1f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(65 + 3.25f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(900 + 45 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(20 + 1f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(65 + 3.25f * gunlvl);
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
            case "Remington":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_remington700");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_remington700");
                range1.text = langdata[50] + ": " + Mathf.Round(915 + 45.75f * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                // The small clip base means rounding hides the early steps: level 4 gives 3 + 0.45
                // = 3.45, which shows 3, and level 5 gives 3.6, which shows 4.
                clip1.text = langdata[52] + ": " + Mathf.Round(3 + 0.15f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(74 + 3.7f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(915 + 45.75f * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(3 + 0.15f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(74 + 3.7f * gunlvl);
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
            case "AK47":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_ak47");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_ak47");
                range1.text = langdata[50] + ": " + Mathf.Round(800 + 40 * (gunlvl - 1));
                // Rate bases differ widely between guns, from 20 for the shotguns to 1200 for the
                // Ingram, but the same 5% step rule applies.
                rate1.text = langdata[51] + ": " + Mathf.Round(600 + 30 * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(54 + 2.7f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(800 + 40 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(600 + 30 * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(54 + 2.7f * gunlvl);
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
            case "MP5":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_hk_mp5_a2");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_hk_mp5_a2");
                range1.text = langdata[50] + ": " + Mathf.Round(200 + 10 * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(800 + 40 * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(36 + 1.8f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(200 + 10 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(800 + 40 * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(36 + 1.8f * gunlvl);
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
            case "M16":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_m16a2");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_m16a2");
                range1.text = langdata[50] + ": " + Mathf.Round(800 + 40 * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(800 + 40 * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(46 + 2.3f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(800 + 40 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(800 + 40 * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(46 + 2.3f * gunlvl);
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
            case "Makarov":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_makarov_pm");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_makarov_pm");
                range1.text = langdata[50] + ": " + Mathf.Round(50 + 2.5f * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(8 + 0.4f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(28 + 1.4f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(50 + 2.5f * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(8 + 0.4f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(28 + 1.4f * gunlvl);
                // Pistols cost less: 3 + 1.5 × level wood and 4 + 2 × level metal. Mathf.Round
                // sends halves to the even number, so at level 1 a wood cost of 4.5 shows 4, while
                // at level 3 a cost of 7.5 shows 8.
                wood.text = Mathf.Round(3 + 1.5f * gunlvl).ToString();
                metal.text = Mathf.Round(4 + 2 * gunlvl).ToString();
                break;
            case "Glock":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_glock18");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_glock18");
                range1.text = langdata[50] + ": " + Mathf.Round(50 + 2.5f * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(17 + 0.85f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(31 + 1.55f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(50 + 2.5f * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(17 + 0.85f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(31 + 1.55f * gunlvl);
                wood.text = Mathf.Round(3 + 1.5f * gunlvl).ToString();
                metal.text = Mathf.Round(4 + 2 * gunlvl).ToString();
                break;
            case "DE":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_desert_eagle_50ae");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_desert_eagle_50ae");
                range1.text = langdata[50] + ": " + Mathf.Round(57 + 2.85f * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(7 + 0.35f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(54 + 2.7f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(57 + 2.85f * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(30 + 1.5f * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(7 + 0.35f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(54 + 2.7f * gunlvl);
                wood.text = Mathf.Round(3 + 1.5f * gunlvl).ToString();
                metal.text = Mathf.Round(4 + 2 * gunlvl).ToString();
                break;
            case "Ingram":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(0.7f, 0.7f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(0.7f, 0.7f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_ingram_mac11");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_ingram_mac11");
                range1.text = langdata[50] + ": " + Mathf.Round(100 + 5 * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(1200 + 60 * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(32 + 1.6f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(26 + 1.3f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(100 + 5 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(1200 + 60 * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(32 + 1.6f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(26 + 1.3f * gunlvl);
                // The Ingram's cost sits between pistols and long guns: 4 + 2 × level wood and 6 +
                // 3 × level metal, so level 2 costs 8 wood and 12 metal.
                wood.text = Mathf.Round(4 + 2 * gunlvl).ToString();
                metal.text = Mathf.Round(6 + 3 * gunlvl).ToString();
                break;
            case "Winchester":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_winchester_1300");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_winchester_1300");
                range1.text = langdata[50] + ": " + Mathf.Round(40 + 2 * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(20 + 1 * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(5 + 0.25f * (gunlvl - 1));
                // Shotgun damage bases are far above other guns, so each level adds a large step:
                // 288 gives 14.4 per level, so level 2 shows 302.
                damage1.text = langdata[53] + ": " + Mathf.Round(288 + 14.4f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(40 + 2 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(20 + 1 * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(5 + 0.25f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(288 + 14.4f * gunlvl);
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
            case "Mossberg":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_mossberg_590");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_mossberg_590");
                range1.text = langdata[50] + ": " + Mathf.Round(40 + 2 * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(20 + 1 * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(9 + 0.45f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(342 + 17.1f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(40 + 2 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(20 + 1 * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(9 + 0.45f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(342 + 17.1f * gunlvl);
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
            case "Ithaca":
                lvl1.text = langdata[47] + ": " + gunlvl;
                lvl2.text = langdata[47] + ": " + (gunlvl + 1);
                gunpic1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                gunpic1.sprite = Resources.Load<Sprite>("Guns/gun_ithaca37");
                gunpic2.sprite = Resources.Load<Sprite>("Guns/gun_ithaca37");
                range1.text = langdata[50] + ": " + Mathf.Round(40 + 2 * (gunlvl - 1));
                rate1.text = langdata[51] + ": " + Mathf.Round(20 + 1 * (gunlvl - 1));
                clip1.text = langdata[52] + ": " + Mathf.Round(4 + 0.2f * (gunlvl - 1));
                damage1.text = langdata[53] + ": " + Mathf.Round(144 + 7.2f * (gunlvl - 1));
                range2.text = langdata[50] + ": " + Mathf.Round(40 + 2 * gunlvl);
                rate2.text = langdata[51] + ": " + Mathf.Round(20 + 1 * gunlvl);
                clip2.text = langdata[52] + ": " + Mathf.Round(4 + 0.2f * gunlvl);
                damage2.text = langdata[53] + ": " + Mathf.Round(144 + 7.2f * gunlvl);
                wood.text = Mathf.Round(8 + 4 * gunlvl).ToString();
                metal.text = Mathf.Round(10 + 5 * gunlvl).ToString();
                break;
        }
    }

    /// <summary>
    /// Re-reads name and level for the newly selected option from the arrays filled by LoadGuns; it
    /// throws if LoadGuns has not filled them yet.
    /// </summary>
    public void ChangeGun()
    {
        LoadGunsAttr(gnames[gunsdrop.value], int.Parse(glvls[gunsdrop.value]));
    }

    /// <summary>
    /// Pays for the shown upgrade and hands the selected gun to the countdown. Affordability and
    /// remaining actions are enforced only by the button state that Update sets.
    /// </summary>
    public void UpgradeGun()
    {
        GameObject.Find("Main Camera").GetComponent<InGameUI>().click.Play();
        // Costs are taken from the cost texts currently on screen. Example: stock 30 and cost 20
        // leave 10.
        woodcount.text = (int.Parse(woodcount.text) - int.Parse(wood.text)).ToString();
        metalcount.text = (int.Parse(metalcount.text) - int.Parse(metal.text)).ToString();
        // Persistence runs after both stock texts have been reduced.
        GameObject.Find("Main Camera").GetComponent<DataLoad>().WriteRes();
        // Premium players get a 0:02 countdown; everyone else gets 1:59.
        if (GameObject.Find("Main Camera").GetComponent<InGameUI>().premium)
        {
            gunsslider.GetComponent<GunsTimer>().minutesTimer = 0;
            gunsslider.GetComponent<GunsTimer>().secondsTimer = 2;
        }
        else
        {
            gunsslider.GetComponent<GunsTimer>().minutesTimer = 1;
            gunsslider.GetComponent<GunsTimer>().secondsTimer = 59;
        }
        // The timer receives the current level as a string, not the upgraded level.
        gunsslider.GetComponent<GunsTimer>().gunname = gnames[gunsdrop.value];
        gunsslider.GetComponent<GunsTimer>().gunlvl = glvls[gunsdrop.value];
        // Minutes, seconds, name and level are all assigned before StartTimer, so the timer starts
        // with this upgrade's values in place.
        gunsslider.GetComponent<GunsTimer>().StartTimer();
        gunsslider.GetComponent<GunsTimer>().run = true;
        gunsslider.SetActive(true);
        // One action is spent per upgrade and then written out; once actions reach 0, Update
        // disables the button on the next frame.
        GameObject.Find("Main Camera").GetComponent<DaysTimer>().actions--;
        GameObject.Find("Main Camera").GetComponent<DaysTimer>().WriteActions();
    }
}
