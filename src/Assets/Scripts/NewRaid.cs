/*
 * Runs the raid map: it loads the carried supplies and counters saved by the previous scene,
 * builds a random city map of clickable houses, and starts a room fight when one is clicked.
 * GoRaid rolls the rewards and spawns zombies and the raid team into a generated room. RunAway
 * closes the fight, shows what was lost and found, writes rows to the Raidpeople and Raidguns
 * tables and rebuilds the team list. GoHome adds the gathered resources to the Resources table and
 * leaves the scene. The reward fields, start snapshots and running totals are shared state that
 * only stays consistent if GoRaid runs before RunAway, and RunAway before GoHome.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewRaid : MonoBehaviour
{
	/// <summary>
	/// Zombie kill count for this run, read from the Progress row 'Killed' in Start and written
	/// back to it at the end of every fight in RunAway.
	/// </summary>
	public int killed;

	/// <summary>
	/// Names listed as lost people on the results screen; cleared at the start of every GoRaid, so
	/// it only ever holds the deaths of the current fight.
	/// </summary>
	public List<string> deadsurvs = new List<string>();

	public int dead;

	/// <summary>
	/// Free places for new survivors; GoRaid only rolls a survivor reward while this is above zero,
	/// and RunAway takes one away for each survivor recruited.
	/// </summary>
	public int beds;

	public int day;

	/// <summary>
	/// Remaining raid count, kept as text; GoRaid subtracts one per house entered and refuses to
	/// start a fight once it reads "0".
	/// </summary>
	public Text raidtimetext;

	public Text bulletstext;

	public Text medstext;

	/// <summary>
	/// In-fight copies of the carried bullets and meds; GoRaid fills them from bulletstext and
	/// medstext, and RunAway copies them back when the fight ends.
	/// </summary>
	public Text raidbulletstext;

	public Text raidmedstext;

	public Text fbullets;

	public Text ffood;

	public Text fwater;

	public Text fwood;

	public Text fstone;

	public Text fmetal;

	public Text fmeds;

	public Text fguns;

	public Text fpeople;

	public Text lbullets;

	public Text lmeds;

	public Text lguns;

	public Text lpeople;

	public Text homebutton;

	public Text awaybutton;

	public Text resultstitle;

	public Text lostheader;

	public Text foundheader;

	public Text closebutton;

	public Text warningtext;

	public Text lostres;

	public Text foundres;

	public RectTransform content;

	public SQL sql;

	public GameObject raidtile;

	public GameObject zombie;

	public GameObject SRemington;

	public GameObject SAK47;

	public GameObject SDE;

	public GameObject SDragunov;

	public GameObject SGlock;

	public GameObject SIngram;

	public GameObject SIthaca;

	public GameObject SM16;

	public GameObject SM21;

	public GameObject SMakarov;

	public GameObject SMossberg;

	public GameObject SMP5;

	public GameObject SWinchester;

	public AudioSource click;

	public AudioSource door;

	public GameObject[] houses;

	public GameObject[] mebeldown;

	public GameObject[] mebeltop;

	public Image mapimage;

	public Camera maincamera;

	public Camera fightcamera;

	public SpriteRenderer floor;

	public SpriteRenderer wall;

	public Canvas raidcomplete;

	public Canvas warningcanv;

	public Button goawaybutton;

	public Button gohomebutton;

	private byte[] bytesToEncode;

	private byte[] decodedBytes;

	/// <summary>
	/// Reused by Spawn for each zombie; only the fields set by the lane case are changed before
	/// each Instantiate.
	/// </summary>
	private Vector3 SpawnPoint;

	private GameObject tempraidtile;

	private GameObject tempmebel;

	private GameObject Surv;

	private SpriteRenderer[] bodyparts;

	private GameObject[] raidtiles;

	private GameObject[] enemies;

	private string[] temp;

	private string[] names;

	private string[] guns;

	private string[] lvls;

	private string[] heads;

	private int mainbullets;

	private int mainfood;

	private int mainwater;

	private int mainstone;

	private int mainwood;

	private int mainmetal;

	private int mainmeds;

	private int rowscount;

	private int mapid;

	private int houseid;

	private int mebelid;

	private int awardsurvskin;

	private int awardgunlvl;

	/// <summary>
	/// Bullet and med counts as they were when the current fight began; RunAway subtracts the
	/// remaining counts from these to show what was used up.
	/// </summary>
	private int startbullets;

	private int startmeds;

	/// <summary>
	/// Rewards rolled for the current house in GoRaid; they are only paid out by RunAway if no
	/// enemy is left in the room.
	/// </summary>
	private int awardbullets;

	private int awardfood;

	private int awardwater;

	private int awardstone;

	private int awardwood;

	private int awardmetal;

	private int awardmeds;

	/// <summary>
	/// Resources won over every cleared fight in this scene; RunAway adds to them and WriteRes adds
	/// them to the stored Resources row when GoHome runs.
	/// </summary>
	private int totalfood;

	private int totalwater;

	private int totalwood;

	private int totalstone;

	private int totalmetal;

	/// <summary>
	/// Difficulty level taken from the lifetime kill count in Start; it raises the level of reward
	/// guns and lowers the upper bound of bullet rewards.
	/// </summary>
	private int gamelvl;

	private float tempgamelvl;

	private string awardsurvname;

	private string awardgun;

	private string lang;

	/// <summary>
	/// House kinds drawn for the map, one entry per equal chance: the three Unknown tiers each
	/// appear three times, so each Unknown tier is picked with chance 3/15 and each Guns or People
	/// tier with chance 1/15.
	/// </summary>
	private string[] housetype = new string[15]
	{
		"UnknownG", "UnknownY", "UnknownR", "UnknownG", "UnknownY", "UnknownR", "UnknownG", "UnknownY", "UnknownR", "GunsG",
		"GunsY", "GunsR", "PeopleG", "PeopleY", "PeopleR"
	};

	/// <summary>
	/// Interface strings picked by language in Awake; index 6 is the level prefix, 7 and 8 the
	/// People and Guns labels, and 10 the out-of-time warning.
	/// </summary>
	private string[] langdata = new string[11];

	/// <summary>
	/// Weapon names for reward guns; each one matches a case in LoadPeople's switch, which picks
	/// the survivor prefab for that weapon.
	/// </summary>
	private string[] GunsArray = new string[13]
	{
		"Makarov", "Glock", "Ingram", "DE", "AK47", "M16", "MP5", "Dragunov", "Remington", "M21",
		"Ithaca", "Winchester", "Mossberg"
	};

	/// <summary>
	/// Doubles every single quote so a name can sit inside a quoted SQL string literal, e.g. O'Neil
	/// becomes O''Neil; null is passed through as null.
	/// </summary>
	private static string EscapeSql(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}

	private void Awake()
	{
		// Any value other than "RU" falls through to the English strings.
		lang = sql.Request("Settings", "Lang");
		if (lang == "RU")
		{
			langdata[0] = "Домой";
			langdata[1] = "Уйти";
			langdata[2] = "Итоги рейда";
			langdata[3] = "Закрыть";
			langdata[4] = "Потеряно";
			langdata[5] = "Найдено";
			langdata[6] = "Ур.";
			langdata[7] = "Люди";
			langdata[8] = "Оружие";
			langdata[9] = "Ресурсы:";
			langdata[10] = "У вас больше не осталось времени. Возвращайтесь домой";
		}
		else
		{
			langdata[0] = "Go Home";
			langdata[1] = "Go Away";
			langdata[2] = "Raid Results";
			langdata[3] = "Close";
			langdata[4] = "Lost";
			langdata[5] = "Found";
			langdata[6] = "Lvl";
			langdata[7] = "People";
			langdata[8] = "Guns";
			langdata[9] = "Resources:";
			langdata[10] = "You have no more time. Go home";
		}
		homebutton.text = langdata[0];
		awaybutton.text = langdata[1];
		resultstitle.text = langdata[2];
		lostheader.text = langdata[4];
		foundheader.text = langdata[5];
		closebutton.text = langdata[3];
		lostres.text = langdata[9];
		foundres.text = langdata[9];
		// The leave button stays off until GoRaid has started a fight, so RunAway cannot run
		// without the start snapshots it reads.
		goawaybutton.enabled = false;
		gohomebutton.enabled = true;
	}

	private void Start()
	{
		// Keeps the device screen on for the whole scene.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		maincamera.enabled = true;
		fightcamera.enabled = false;
		// Values handed over from the previous scene sit in PlayerPrefs as Base64 of their UTF-8
		// text, so each one is decoded before it is shown or parsed.
		decodedBytes = System.Convert.FromBase64String(PlayerPrefs.GetString("raidtime"));
		raidtimetext.text = Encoding.UTF8.GetString(decodedBytes);
		decodedBytes = System.Convert.FromBase64String(PlayerPrefs.GetString("bullets"));
		bulletstext.text = Encoding.UTF8.GetString(decodedBytes);
		decodedBytes = System.Convert.FromBase64String(PlayerPrefs.GetString("meds"));
		medstext.text = Encoding.UTF8.GetString(decodedBytes);
		decodedBytes = System.Convert.FromBase64String(PlayerPrefs.GetString("beds"));
		beds = int.Parse(Encoding.UTF8.GetString(decodedBytes));
		decodedBytes = System.Convert.FromBase64String(PlayerPrefs.GetString("day"));
		day = int.Parse(Encoding.UTF8.GetString(decodedBytes));
		temp = null;
		// Query is asked for two columns; index 1 holds the value of the Progress row named in the
		// WHERE clause.
		temp = sql.Query("SELECT * from Progress WHERE Name='Killed'", 2);
		killed = int.Parse(temp[1]);
		temp = null;
		temp = sql.Query("SELECT * from Progress WHERE Name='Dead'", 2);
		dead = int.Parse(temp[1]);
		// The rewards and totals start at zero so WriteRes adds nothing if GoHome is pressed
		// before any fight is cleared.
		awardbullets = 0;
		awardfood = 0;
		awardmeds = 0;
		awardmetal = 0;
		awardwater = 0;
		awardwood = 0;
		awardstone = 0;
		totalfood = 0;
		totalmetal = 0;
		totalwater = 0;
		totalwood = 0;
		totalstone = 0;
		ClearList();
		LoadList();
		// The int overload excludes its upper bound, so the map is one of city1 to city10,
		// matching the ten layout cases below.
		mapid = Random.Range(1, 11);
		mapimage.sprite = Resources.Load<Sprite>("city" + mapid);
		// Each house draws its kind on its own, so one map can hold repeats of a kind; old
		// listeners are removed before AddListener so a single click fires GoRaid only once.
		for (int i = 0; i < houses.Length; i++)
		{
			houseid = Random.Range(0, housetype.Length);
			switch (housetype[houseid])
			{
			case "UnknownG":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("unknowng");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "UnknownG");
				break;
			case "UnknownY":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("unknowny");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "UnknownY");
				break;
			case "UnknownR":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("unknownr");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "UnknownR");
				break;
			case "GunsG":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("gunsg");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "GunsG");
				break;
			case "GunsY":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("gunsy");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "GunsY");
				break;
			case "GunsR":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("gunsr");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "GunsR");
				break;
			case "PeopleG":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("peopleg");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "PeopleG");
				break;
			case "PeopleY":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("peopley");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "PeopleY");
				break;
			case "PeopleR":
				houses[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("peopler");
				houses[i].GetComponent<Button>().onClick.RemoveAllListeners();
				AddListener(houses[i], "PeopleR");
				break;
			}
		}
		// Moves the seven house buttons onto the spots drawn on the chosen map; each case writes
		// indexes 0 to 6, so houses needs at least seven entries.
		switch (mapid)
		{
		case 1:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-162f, -75f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-15f, 130.5f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(-25f, 42f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(-16f, -60f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(129f, -5f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(155f, -152f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(295f, -38f, 0f);
			break;
		case 2:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-159.5f, -49.5f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-128f, -130f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(23f, 103f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(21f, -130f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(166f, 78f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(204f, -63f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(290f, 77f, 0f);
			break;
		case 3:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-65f, 103f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-71f, 12f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(65f, 88f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(54f, 11f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(81f, -112f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(177f, -104f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(294f, -89f, 0f);
			break;
		case 4:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-149f, 54f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-149f, -43f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(-149f, -130f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(103f, 37f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(233f, 69f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(233f, -15f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(228f, -108f, 0f);
			break;
		case 5:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-160f, -118f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-78f, -5f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(-37f, -132f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(51f, -132f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(176f, -25f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(176f, -118f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(295f, -5f, 0f);
			break;
		case 6:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-149f, 140f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-27f, 123f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(-138f, 53f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(-13f, 36f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(-13f, -36f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(-155f, -115f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(-26f, -125f, 0f);
			break;
		case 7:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-123f, 76f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(2f, 77f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(98f, 86f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(221f, 86f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(2f, -74f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(115f, -55f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(227f, -55f, 0f);
			break;
		case 8:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-121f, -18f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-14f, -130f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(88f, -30f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(150f, 100f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(142f, -130f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(267f, 86f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(234f, -48f, 0f);
			break;
		case 9:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-150f, 105f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-36f, 105f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(71f, 122f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(180f, 105f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(296f, 105f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(-2f, -106f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(148f, -106f, 0f);
			break;
		case 10:
			houses[0].GetComponent<RectTransform>().localPosition = new Vector3(-48f, 89f, 0f);
			houses[1].GetComponent<RectTransform>().localPosition = new Vector3(-67f, -30f, 0f);
			houses[2].GetComponent<RectTransform>().localPosition = new Vector3(76f, 83f, 0f);
			houses[3].GetComponent<RectTransform>().localPosition = new Vector3(76f, 11f, 0f);
			houses[4].GetComponent<RectTransform>().localPosition = new Vector3(76f, -62f, 0f);
			houses[5].GetComponent<RectTransform>().localPosition = new Vector3(218f, 75f, 0f);
			houses[6].GetComponent<RectTransform>().localPosition = new Vector3(200f, -53f, 0f);
			break;
		}
		// Level is the base-2 log of the lifetime kill count: with 300 kills the log is about 8.2,
		// giving 8 - 5 = 3; 200 kills give 7.6, so level 2; 128 kills or fewer, including zero,
		// whose log is negative infinity, stay at level 1.
		tempgamelvl = Mathf.Log(int.Parse(sql.Query("SELECT * FROM Progress WHERE Name='Totalkilled'", 2)[1]), 2f);
		if (tempgamelvl > 7f)
		{
			gamelvl = Mathf.FloorToInt(tempgamelvl) - 5;
		}
		else
		{
			gamelvl = 1;
		}
	}

	/// <summary>
	/// Removes the team tiles made by LoadList and resets the bottom edge of the scroll content;
	/// Destroy takes effect at the end of the frame.
	/// </summary>
	public void ClearList()
	{
		raidtiles = GameObject.FindGameObjectsWithTag("Raidtile");
		for (int i = 0; i < raidtiles.Length; i++)
		{
			Destroy(raidtiles[i]);
		}
		content.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
	}

	public void LoadList()
	{
		// The content grows 80 units per team member so the list can scroll, e.g. 5 rows give a
		// height of 400.
		rowscount = int.Parse(sql.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0]);
		content.offsetMax = new Vector2(0f, 80f * rowscount);
		content.offsetMin = new Vector2(0f, 0f);
		names = null;
		// Four separate single-column reads; entries at the same index are treated as one
		// survivor's row.
		names = sql.MassQuery("SELECT Name from Raidpeople", 100);
		guns = null;
		guns = sql.MassQuery("SELECT Gun from Raidpeople", 100);
		lvls = null;
		lvls = sql.MassQuery("SELECT Lvl from Raidpeople", 100);
		heads = null;
		heads = sql.MassQuery("SELECT Skin from Raidpeople", 100);
		// Stops at the first null entry, so only the filled part of each result array becomes
		// tiles.
		for (int i = 0; i < names.Length && names[i] != null; i++)
		{
			tempraidtile = Instantiate(raidtile, raidtile.transform.position, raidtile.transform.rotation);
			tempraidtile.GetComponent<SurvsMenu>().survname.text = names[i];
			tempraidtile.GetComponent<SurvsMenu>().gunlvl.text = lvls[i];
			tempraidtile.GetComponent<SurvsMenu>().gun.text = guns[i];
			tempraidtile.GetComponent<SurvsMenu>().headicon.sprite = Resources.Load<Sprite>("Characters/People/" + heads[i] + "/Head");
			tempraidtile.transform.SetParent(content);
			tempraidtile.transform.localScale = new Vector3(1f, 1f, 1f);
			// Rows step down by 80 units, the same spacing used to size the content.
			tempraidtile.transform.localPosition = new Vector3(-30f, -80 * i, 0f);
		}
	}

	public void LoadRes()
	{
		temp = null;
		// Reads the seven columns of the Resources row in order: bullets, food, water, wood,
		// stone, metal and meds.
		temp = sql.Query("SELECT * from Resources", 7);
		mainbullets = int.Parse(temp[0]);
		mainfood = int.Parse(temp[1]);
		mainwater = int.Parse(temp[2]);
		mainwood = int.Parse(temp[3]);
		mainstone = int.Parse(temp[4]);
		mainmetal = int.Parse(temp[5]);
		mainmeds = int.Parse(temp[6]);
	}

	public void WriteRes()
	{
		// Writes only the five raw materials, each as the stored value plus what was won here,
		// e.g. Food 10 with totalfood 5 becomes '15'; bullets and meds go back through PlayerPrefs
		// in GoHome instead.
		sql.NonQuery("UPDATE Resources set Food='" + (mainfood + totalfood) + "', Water='" + (mainwater + totalwater) + "', Wood='" + (mainwood + totalwood) + "', Stone='" + (mainstone + totalstone) + "', Metal='" + (mainmetal + totalmetal) + "'");
	}

	/// <summary>
	/// Reloads the Resources row just before writing it so the totals are added to the current
	/// stored values.
	/// </summary>
	public void GoHome()
	{
		gohomebutton.enabled = false;
		// With nobody left in the raid team nothing is saved, so the gathered resources and
		// carried bullets and meds are dropped.
		if (sql.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0] != "0")
		{
			LoadRes();
			WriteRes();
			bytesToEncode = Encoding.UTF8.GetBytes(bulletstext.text);
			PlayerPrefs.SetString("bullets", System.Convert.ToBase64String(bytesToEncode));
			bytesToEncode = Encoding.UTF8.GetBytes(medstext.text);
			PlayerPrefs.SetString("meds", System.Convert.ToBase64String(bytesToEncode));
		}
		// Leaves for one of two scenes with equal chance.
		if (Random.Range(0, 2) == 0)
		{
			SceneManager.LoadScene(7);
		}
		else
		{
			SceneManager.LoadScene(3);
		}
	}

	/// <summary>
	/// Ends the current fight and fills the results screen; what is paid depends on whether the
	/// room was cleared and on whether anyone from the team is still alive.
	/// </summary>
	public void RunAway()
	{
		goawaybutton.enabled = false;
		click.Play();
		// Switching off RoomCheck and its flag stops the fight from being checked while the room
		// is torn down below.
		gameObject.GetComponent<RoomCheck>().checkon = false;
		gameObject.GetComponent<RoomCheck>().enabled = false;
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// No enemy left means the room was cleared, so all rolled rewards are paid out.
		if (enemies.Length == 0)
		{
			bulletstext.text = raidbulletstext.text;
			medstext.text = raidmedstext.text;
			// Used counts are the start snapshot minus what is left: 50 bullets at the start and
			// 35 at the end show 15 lost; an award of 12 then makes the carried count 47.
			lbullets.text = (startbullets - int.Parse(bulletstext.text)).ToString();
			lmeds.text = (startmeds - int.Parse(medstext.text)).ToString();
			fbullets.text = awardbullets.ToString();
			fmeds.text = awardmeds.ToString();
			fwater.text = awardwater.ToString();
			ffood.text = awardfood.ToString();
			fwood.text = awardwood.ToString();
			fstone.text = awardstone.ToString();
			fmetal.text = awardmetal.ToString();
			bulletstext.text = (int.Parse(bulletstext.text) + awardbullets).ToString();
			medstext.text = (int.Parse(medstext.text) + awardmeds).ToString();
			fguns.text = langdata[8] + ": ---";
			// A survivor reward always comes with a gun, so both go in: the survivor into
			// Raidpeople and the gun into Raidguns owned by that name, and one bed is taken.
			if (awardsurvname != null)
			{
				fpeople.text = langdata[7] + ": " + awardsurvname;
				fguns.text = langdata[8] + ": " + awardgun + " " + langdata[6] + " " + awardgunlvl;
				sql.NonQuery("INSERT INTO Raidpeople (Name,Gun,Lvl,Skin) values ('" + EscapeSql(awardsurvname) + "', '" + EscapeSql(awardgun) + "', '" + awardgunlvl + "', '" + awardsurvskin + "')");
				sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + EscapeSql(awardgun) + "', '" + awardgunlvl + "', '" + EscapeSql(awardsurvname) + "')");
				beds--;
			}
			else
			{
				if (awardgun != null)
				{
					fguns.text = langdata[8] + ": " + awardgun + " " + langdata[6] + " " + awardgunlvl;
					// A gun with no survivor is stored with owner '0'.
					sql.NonQuery("INSERT INTO Raidguns (Gun,Lvl,Owner) values ('" + EscapeSql(awardgun) + "', '" + awardgunlvl + "', '0')");
				}
				fpeople.text = langdata[7] + ": ---";
			}
			if (deadsurvs.Count != 0)
			{
				lpeople.text = langdata[7] + ": " + deadsurvs[0];
				for (int i = 1; i < deadsurvs.Count; i++)
				{
					lpeople.text = lpeople.text + ", " + deadsurvs[i];
				}
			}
			else
			{
				lpeople.text = langdata[7] + ": ---";
			}
			// Only raw materials build up in the totals; bullets and meds were already added to
			// the carried counts above.
			totalfood += awardfood;
			totalmetal += awardmetal;
			totalwater += awardwater;
			totalwood += awardwood;
			totalstone += awardstone;
		}
		else
		{
			// The room was not cleared, so no reward is given; if the team is also empty, every
			// bullet and med taken in is counted as lost.
			if (sql.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0] == "0")
			{
				bulletstext.text = "0";
				medstext.text = "0";
				lbullets.text = startbullets.ToString();
				lmeds.text = startmeds.ToString();
			}
			else
			{
				bulletstext.text = raidbulletstext.text;
				medstext.text = raidmedstext.text;
				lbullets.text = (startbullets - int.Parse(bulletstext.text)).ToString();
				lmeds.text = (startmeds - int.Parse(medstext.text)).ToString();
			}
			fbullets.text = "0";
			fmeds.text = "0";
			fwater.text = "0";
			ffood.text = "0";
			fwood.text = "0";
			fstone.text = "0";
			fmetal.text = "0";
			fpeople.text = langdata[7] + ": ---";
			fguns.text = langdata[8] + ": ---";
			if (deadsurvs.Count != 0)
			{
				lpeople.text = langdata[7] + ": " + deadsurvs[0];
				for (int j = 1; j < deadsurvs.Count; j++)
				{
					lpeople.text = lpeople.text + ", " + deadsurvs[j];
				}
			}
			else
			{
				lpeople.text = langdata[7] + ": ---";
			}
		}
		// An empty team means its weapons are lost too: every Raidguns row is listed on the
		// results screen and then deleted.
		if (sql.Query("SELECT COUNT(*) FROM Raidpeople", 1)[0] == "0")
		{
			guns = null;
			guns = sql.MassQuery("SELECT Gun from Raidguns", 100);
			lvls = null;
			lvls = sql.MassQuery("SELECT Lvl from Raidguns", 100);
			lguns.text = langdata[8] + ": ---";
			for (int k = 0; k < guns.Length && guns[k] != null; k++)
			{
				if (k == 0)
				{
					lguns.text = langdata[8] + ": " + guns[k] + " " + langdata[6] + " " + lvls[k];
				}
				else
				{
					lguns.text = lguns.text + ", " + guns[k] + " " + langdata[6] + " " + lvls[k];
				}
			}
			sql.NonQuery("DELETE FROM Raidguns");
		}
		else
		{
			lguns.text = langdata[8] + ": ---";
		}
		raidcomplete.enabled = true;
		// Saves the kill count after every fight, cleared or not.
		sql.NonQuery("UPDATE Progress set Value='" + killed + "' WHERE Name='Killed'");
		// Clears the room and rebuilds the team list so survivors recruited or lost in this fight
		// show up before the next house.
		ClearRoom();
		ClearList();
		LoadList();
		maincamera.enabled = true;
		fightcamera.enabled = false;
	}

	/// <summary>
	/// Starts a fight in a house of kind htype; thisbutton is the map button that was clicked and
	/// is disabled afterwards, so each house can be entered only once per map.
	/// </summary>
	public void GoRaid(string htype, GameObject thisbutton)
	{
		if (raidtimetext.text != "0")
		{
			door.Play();
			gameObject.GetComponent<RoomCheck>().enabled = true;
			gameObject.GetComponent<RoomCheck>().checkon = true;
			GenerateRoom();
			// Snapshot of the carried supplies, which RunAway compares with the in-fight counters.
			startbullets = int.Parse(bulletstext.text);
			startmeds = int.Parse(medstext.text);
			raidbulletstext.text = bulletstext.text;
			raidmedstext.text = medstext.text;
			deadsurvs.Clear();
			// Clearing both awards lets RunAway tell whether this house gave a survivor, a gun or
			// neither.
			awardsurvname = null;
			awardgun = null;
			if (htype != null)
			{
				// Tier sets the zombie count: G houses spawn 5 to 9, Y 15 to 29 and R 30 to 39.
				// Zombie health is 50 + 5 per day in Unknown houses and 70 + 5 per day in the
				// others, e.g. 90 on day 4.
				switch (htype)
				{
				case "UnknownG":
					Spawn(Random.Range(5, 10), 50 + day * 5);
					// The bullet bound shrinks as the level rises: at level 3 a G house gives 0 to
					// 16 bullets.
					awardbullets = Random.Range(0, 20 - gamelvl);
					awardfood = Random.Range(0, 3);
					awardwater = Random.Range(0, 3);
					awardwood = Random.Range(4, 10);
					awardstone = Random.Range(4, 10);
					awardmetal = Random.Range(4, 10);
					awardmeds = Random.Range(0, 2);
					break;
				case "UnknownY":
					Spawn(Random.Range(15, 30), 50 + day * 5);
					awardbullets = Random.Range(0, 30 - gamelvl);
					awardfood = Random.Range(0, 4);
					awardwater = Random.Range(0, 4);
					awardwood = Random.Range(8, 15);
					awardstone = Random.Range(8, 15);
					awardmetal = Random.Range(8, 15);
					awardmeds = Random.Range(0, 2);
					break;
				case "UnknownR":
					Spawn(Random.Range(30, 40), 50 + day * 5);
					awardbullets = Random.Range(0, 40 - gamelvl);
					awardfood = Random.Range(0, 8);
					awardwater = Random.Range(0, 8);
					awardwood = Random.Range(12, 25);
					awardstone = Random.Range(12, 25);
					awardmetal = Random.Range(12, 25);
					awardmeds = Random.Range(0, 2);
					break;
				case "PeopleG":
					Spawn(Random.Range(5, 10), 70 + day * 5);
					awardbullets = Random.Range(0, 20 - gamelvl);
					awardfood = Random.Range(0, 3);
					awardwater = Random.Range(0, 3);
					awardwood = Random.Range(4, 10);
					awardstone = Random.Range(4, 10);
					awardmetal = Random.Range(4, 10);
					awardmeds = Random.Range(0, 2);
					if (beds > 0)
					{
						// Draws names until one is in neither People nor Raidpeople, so the new
						// survivor's name is unique; the loop only ends once such a name is drawn.
						awardsurvname = GameObject.Find("Main Camera").GetComponent<Names>().NamesArray[Random.Range(0, 1218)];
						while (sql.Query("SELECT COUNT(*) FROM People WHERE Name='" + EscapeSql(awardsurvname) + "'", 1)[0] != "0" || sql.Query("SELECT COUNT(*) FROM Raidpeople WHERE Name='" + EscapeSql(awardsurvname) + "'", 1)[0] != "0")
						{
							awardsurvname = GameObject.Find("Main Camera").GetComponent<Names>().NamesArray[Random.Range(0, 1218)];
						}
						// Skin is 1 to 50 and gun level is gamelvl to gamelvl + 2, e.g. 3, 4 or 5
						// at level 3.
						awardsurvskin = Random.Range(1, 51);
						awardgun = GunsArray[Random.Range(0, GunsArray.Length)];
						awardgunlvl = Random.Range(gamelvl, gamelvl + 3);
					}
					break;
				case "PeopleY":
					Spawn(Random.Range(15, 30), 70 + day * 5);
					awardbullets = Random.Range(0, 30 - gamelvl);
					awardfood = Random.Range(0, 4);
					awardwater = Random.Range(0, 4);
					awardwood = Random.Range(8, 15);
					awardstone = Random.Range(8, 15);
					awardmetal = Random.Range(8, 15);
					awardmeds = Random.Range(0, 2);
					if (beds > 0)
					{
						awardsurvname = GameObject.Find("Main Camera").GetComponent<Names>().NamesArray[Random.Range(0, 1218)];
						while (sql.Query("SELECT COUNT(*) FROM People WHERE Name='" + EscapeSql(awardsurvname) + "'", 1)[0] != "0" || sql.Query("SELECT COUNT(*) FROM Raidpeople WHERE Name='" + EscapeSql(awardsurvname) + "'", 1)[0] != "0")
						{
							awardsurvname = GameObject.Find("Main Camera").GetComponent<Names>().NamesArray[Random.Range(0, 1218)];
						}
						awardsurvskin = Random.Range(1, 51);
						awardgun = GunsArray[Random.Range(0, GunsArray.Length)];
						awardgunlvl = Random.Range(gamelvl, gamelvl + 3);
					}
					break;
				case "PeopleR":
					Spawn(Random.Range(30, 40), 70 + day * 5);
					awardbullets = Random.Range(0, 40 - gamelvl);
					awardfood = Random.Range(0, 8);
					awardwater = Random.Range(0, 8);
					awardwood = Random.Range(12, 25);
					awardstone = Random.Range(12, 25);
					awardmetal = Random.Range(12, 25);
					awardmeds = Random.Range(0, 2);
					if (beds > 0)
					{
						awardsurvname = GameObject.Find("Main Camera").GetComponent<Names>().NamesArray[Random.Range(0, 1218)];
						while (sql.Query("SELECT COUNT(*) FROM People WHERE Name='" + EscapeSql(awardsurvname) + "'", 1)[0] != "0" || sql.Query("SELECT COUNT(*) FROM Raidpeople WHERE Name='" + EscapeSql(awardsurvname) + "'", 1)[0] != "0")
						{
							awardsurvname = GameObject.Find("Main Camera").GetComponent<Names>().NamesArray[Random.Range(0, 1218)];
						}
						awardsurvskin = Random.Range(1, 51);
						awardgun = GunsArray[Random.Range(0, GunsArray.Length)];
						awardgunlvl = Random.Range(gamelvl, gamelvl + 3);
					}
					break;
				case "GunsG":
					Spawn(Random.Range(5, 10), 70 + day * 5);
					awardbullets = Random.Range(0, 20 - gamelvl);
					awardfood = Random.Range(0, 3);
					awardwater = Random.Range(0, 3);
					awardwood = Random.Range(4, 10);
					awardstone = Random.Range(4, 10);
					awardmetal = Random.Range(4, 10);
					awardmeds = Random.Range(0, 2);
					awardgun = GunsArray[Random.Range(0, GunsArray.Length)];
					awardgunlvl = Random.Range(gamelvl, gamelvl + 3);
					break;
				case "GunsY":
					Spawn(Random.Range(15, 30), 70 + day * 5);
					awardbullets = Random.Range(0, 30 - gamelvl);
					awardfood = Random.Range(0, 4);
					awardwater = Random.Range(0, 4);
					awardwood = Random.Range(8, 15);
					awardstone = Random.Range(8, 15);
					awardmetal = Random.Range(8, 15);
					awardmeds = Random.Range(0, 2);
					awardgun = GunsArray[Random.Range(0, GunsArray.Length)];
					awardgunlvl = Random.Range(gamelvl, gamelvl + 3);
					break;
				case "GunsR":
					Spawn(Random.Range(30, 40), 70 + day * 5);
					awardbullets = Random.Range(0, 40 - gamelvl);
					awardfood = Random.Range(0, 8);
					awardwater = Random.Range(0, 8);
					awardwood = Random.Range(12, 25);
					awardstone = Random.Range(12, 25);
					awardmetal = Random.Range(12, 25);
					awardmeds = Random.Range(0, 2);
					awardgun = GunsArray[Random.Range(0, GunsArray.Length)];
					awardgunlvl = Random.Range(gamelvl, gamelvl + 3);
					break;
				}
			}
			// Puts the team into the freshly built room after the zombies, replacing any survivors
			// still present.
			ReloadPeople();
			goawaybutton.enabled = true;
			maincamera.enabled = false;
			fightcamera.enabled = true;
			// Each house entered uses up one raid; after the last one the else branch shows the
			// out-of-time warning.
			raidtimetext.text = (int.Parse(raidtimetext.text) - 1).ToString();
			thisbutton.GetComponent<Image>().sprite = Resources.Load<Sprite>("redcross");
			thisbutton.GetComponent<Button>().enabled = false;
		}
		else
		{
			click.Play();
			warningtext.text = langdata[10];
			warningcanv.enabled = true;
		}
	}

	/// <summary>
	/// Building the delegate inside this method captures this call's button and house kind, so each
	/// button keeps its own pair; a lambda written in Start's loop would capture the one shared
	/// loop variable instead.
	/// </summary>
	public void AddListener(GameObject tempGO, string temptype)
	{
		tempGO.GetComponent<Button>().onClick.AddListener(delegate
		{
			GoRaid(temptype, tempGO);
		});
	}

	/// <summary>
	/// Picks a random floor (1 to 4) and wall (1 to 6), then fills seven furniture slots, each with
	/// a one-in-two chance: four floor slots take mebeldown indexes 0 to 18 and three upper slots
	/// take mebeltop indexes 0 to 6, so those arrays need at least 19 and 7 entries.
	/// </summary>
	public void GenerateRoom()
	{
		floor.sprite = Resources.Load<Sprite>("Home/floor" + Random.Range(1, 5));
		wall.sprite = Resources.Load<Sprite>("Home/wall" + Random.Range(1, 7));
		if (Random.Range(0, 2) == 1)
		{
			mebelid = Random.Range(0, 19);
			// Only x is random inside the slot's range; y, z and rotation come from the prefab.
			tempmebel = Instantiate(mebeldown[mebelid], new Vector3(Random.Range(2180, 2230), mebeldown[mebelid].transform.position.y, mebeldown[mebelid].transform.position.z), mebeldown[mebelid].transform.rotation);
		}
		if (Random.Range(0, 2) == 1)
		{
			mebelid = Random.Range(0, 19);
			tempmebel = Instantiate(mebeldown[mebelid], new Vector3(Random.Range(2240, 2290), mebeldown[mebelid].transform.position.y, mebeldown[mebelid].transform.position.z), mebeldown[mebelid].transform.rotation);
		}
		if (Random.Range(0, 2) == 1)
		{
			mebelid = Random.Range(0, 19);
			tempmebel = Instantiate(mebeldown[mebelid], new Vector3(Random.Range(2300, 2340), mebeldown[mebelid].transform.position.y, mebeldown[mebelid].transform.position.z), mebeldown[mebelid].transform.rotation);
		}
		if (Random.Range(0, 2) == 1)
		{
			mebelid = Random.Range(0, 19);
			tempmebel = Instantiate(mebeldown[mebelid], new Vector3(Random.Range(2350, 2390), mebeldown[mebelid].transform.position.y, mebeldown[mebelid].transform.position.z), mebeldown[mebelid].transform.rotation);
		}
		if (Random.Range(0, 2) == 1)
		{
			mebelid = Random.Range(0, 7);
			// Upper slots sit in the gaps between the floor slots' x ranges.
			tempmebel = Instantiate(mebeltop[mebelid], new Vector3(Random.Range(2230, 2240), mebeltop[mebelid].transform.position.y, mebeltop[mebelid].transform.position.z), mebeltop[mebelid].transform.rotation);
		}
		if (Random.Range(0, 2) == 1)
		{
			mebelid = Random.Range(0, 7);
			tempmebel = Instantiate(mebeltop[mebelid], new Vector3(Random.Range(2290, 2300), mebeltop[mebelid].transform.position.y, mebeltop[mebelid].transform.position.z), mebeltop[mebelid].transform.rotation);
		}
		if (Random.Range(0, 2) == 1)
		{
			mebelid = Random.Range(0, 7);
			tempmebel = Instantiate(mebeltop[mebelid], new Vector3(Random.Range(2340, 2350), mebeltop[mebelid].transform.position.y, mebeltop[mebelid].transform.position.z), mebeltop[mebelid].transform.rotation);
		}
	}

	/// <summary>
	/// Destroys everything a fight leaves by tag: furniture, survivors, zombies and blood;
	/// GenerateRoom, LoadPeople and Spawn create the objects this removes.
	/// </summary>
	public void ClearRoom()
	{
		GameObject[] mebel = GameObject.FindGameObjectsWithTag("Mebel");
		for (int i = 0; i < mebel.Length; i++)
		{
			Destroy(mebel[i]);
		}
		GameObject[] survs = GameObject.FindGameObjectsWithTag("Surv");
		for (int i = 0; i < survs.Length; i++)
		{
			Destroy(survs[i]);
		}
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < zombies.Length; i++)
		{
			Destroy(zombies[i]);
		}
		GameObject[] blood = GameObject.FindGameObjectsWithTag("Blood");
		for (int i = 0; i < blood.Length; i++)
		{
			Destroy(blood[i]);
		}
	}

	/// <summary>
	/// Spawns one survivor per Raidpeople name, choosing the prefab by the row's gun, setting the
	/// gun level and painting the body with the row's skin.
	/// </summary>
	public void LoadPeople()
	{
		names = null;
		names = sql.MassQuery("SELECT Name from Raidpeople", 100);
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i] == null)
			{
				continue;
			}
			temp = null;
			// Row columns are read by index: 1 is the gun, 2 the level and 3 the skin folder.
			temp = sql.Query("SELECT * from Raidpeople WHERE Name='" + EscapeSql(names[i]) + "'", 4);
			switch (temp[1])
			{
			case "AK47":
				Surv = SAK47;
				// The level, name and sprites are set on the prefab itself and reach the new
				// survivor through the Instantiate call below.
				Surv.GetComponent<RaidAK47>().lvl = int.Parse(temp[2]);
				break;
			case "DE":
				Surv = SDE;
				Surv.GetComponent<RaidDE>().lvl = int.Parse(temp[2]);
				break;
			case "Dragunov":
				Surv = SDragunov;
				Surv.GetComponent<RaidDragunov>().lvl = int.Parse(temp[2]);
				break;
			case "Glock":
				Surv = SGlock;
				Surv.GetComponent<RaidGlock>().lvl = int.Parse(temp[2]);
				break;
			case "Ingram":
				Surv = SIngram;
				Surv.GetComponent<RaidIngram>().lvl = int.Parse(temp[2]);
				break;
			case "Ithaca":
				Surv = SIthaca;
				Surv.GetComponent<RaidIthaca>().lvl = int.Parse(temp[2]);
				break;
			case "M16":
				Surv = SM16;
				Surv.GetComponent<RaidM16>().lvl = int.Parse(temp[2]);
				break;
			case "M21":
				Surv = SM21;
				Surv.GetComponent<RaidM21>().lvl = int.Parse(temp[2]);
				break;
			case "Makarov":
				Surv = SMakarov;
				Surv.GetComponent<RaidMakarov>().lvl = int.Parse(temp[2]);
				break;
			case "Mossberg":
				Surv = SMossberg;
				Surv.GetComponent<RaidMossberg>().lvl = int.Parse(temp[2]);
				break;
			case "MP5":
				Surv = SMP5;
				Surv.GetComponent<RaidMP5>().lvl = int.Parse(temp[2]);
				break;
			case "Remington":
				Surv = SRemington;
				Surv.GetComponent<RaidRemington>().lvl = int.Parse(temp[2]);
				break;
			case "Winchester":
				Surv = SWinchester;
				Surv.GetComponent<RaidWinchester>().lvl = int.Parse(temp[2]);
				break;
			}
			Surv.GetComponent<RaidSurvScript>().survname = names[i];
			bodyparts = null;
			bodyparts = Surv.GetComponentsInChildren<SpriteRenderer>();
			for (int j = 0; j < bodyparts.Length; j++)
			{
				// Child renderers are matched by name; children with other names keep their
				// sprites.
				switch (bodyparts[j].name)
				{
				case "Head":
					bodyparts[j].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Head");
					break;
				case "Arm-1":
					bodyparts[j].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Arm-1");
					break;
				case "Arm-2":
					bodyparts[j].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Arm-2");
					break;
				case "Body":
					bodyparts[j].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Body");
					break;
				case "Leg-1":
					bodyparts[j].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Leg-1");
					break;
				case "Leg-2":
					bodyparts[j].sprite = Resources.Load<Sprite>("Characters/People/" + temp[3] + "/Leg-2");
					break;
				}
			}
			// One of three depth lanes, each with its own height and z value.
			switch (Random.Range(1, 4))
			{
			case 1:
				Instantiate(Surv, new Vector3(Random.Range(2345, 2380), Random.Range(152, 150), 3f), Surv.transform.rotation);
				break;
			case 2:
				Instantiate(Surv, new Vector3(Random.Range(2345, 2380), Random.Range(149, 147), 2.8f), Surv.transform.rotation);
				break;
			case 3:
				Instantiate(Surv, new Vector3(Random.Range(2345, 2380), Random.Range(147.5f, 145f), 2.6f), Surv.transform.rotation);
				break;
			}
		}
	}

	/// <summary>
	/// Removes survivors already in the room before spawning the current team, so no one is shown
	/// twice.
	/// </summary>
	public void ReloadPeople()
	{
		GameObject[] survs = GameObject.FindGameObjectsWithTag("Surv");
		for (int i = 0; i < survs.Length; i++)
		{
			Destroy(survs[i]);
		}
		LoadPeople();
	}

	/// <summary>
	/// Spawns zcount zombies in random lanes across the room, each with zhealth; health is set on
	/// the prefab before Instantiate so every clone copies it.
	/// </summary>
	public void Spawn(int zcount, int zhealth)
	{
		for (int i = 0; i < zcount; i++)
		{
			switch (Random.Range(1, 4))
			{
			case 1:
				SpawnPoint.x = Random.Range(2200, 2330);
				SpawnPoint.y = Random.Range(150, 152);
				SpawnPoint.z = Random.Range(2.9f, 3.01f);
				break;
			case 2:
				SpawnPoint.x = Random.Range(2200, 2330);
				SpawnPoint.y = Random.Range(149, 147);
				SpawnPoint.z = Random.Range(2.75f, 2.89f);
				break;
			case 3:
				SpawnPoint.x = Random.Range(2200, 2330);
				SpawnPoint.y = Random.Range(147.5f, 145f);
				SpawnPoint.z = Random.Range(2.6f, 2.74f);
				break;
			}
			zombie.GetComponent<RaidMove>().zhealth = zhealth;
			Instantiate(zombie, SpawnPoint, Quaternion.identity);
		}
	}

	/// <summary>
	/// Hides the results screen opened by RunAway; no state changes.
	/// </summary>
	public void CloseRaidResults()
	{
		click.Play();
		raidcomplete.enabled = false;
	}
}
