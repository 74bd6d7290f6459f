/*
 * Runs the pre-raid menu: the player picks raiders, bullets, meds and a 2, 4 or 6 hour duration,
 * then starts the raid. The member lists come from the People and Raidpeople tables through the
 * SQL component and are shown as prefab rows in two scrollable panels, content2 for choosing and
 * content1 for the chosen squad. RaidChooseOpen must run before MakeRaidChoose, because it sets
 * the rowscount and actions values that the selection limit uses. RaidStart checks every
 * precondition, then moves the raiders' rows out of People and Guns, stores raid settings in
 * PlayerPrefs and loads scene 4.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RaidMenu : MonoBehaviour {
	public Translate3 locale;
	public Text title;
	public Text choosebtn;
	public Text startbtn;
	public Text bullets;
	public Text med;
	public Text duration;
	public Text h2;
	public Text h4;
	public Text h6;
	public Text bcount;
	public Text mcount;
	public Text mainbullets;
	public Text mainmeds;
	public Text rctitle;
	public Text rcheader;
	public Text rcinfo;
	public Text rcbutton;
	public Text tbullets;
	public Text tmeds;
	public RectTransform content1;
	public RectTransform content2;
	public Toggle h2check;
	public Toggle h4check;
	public Toggle h6check;

	public SQL sql;
	public Canvas raidchcanv;
	public Canvas completecanv;
	public GameObject raiditem1;
	public GameObject tempraiditem1;
	public GameObject raiditem2;
	public GameObject tempraiditem2;

	private byte[] bytesToEncode;
	private byte[] decodedBytes;
	private string[] langdata;
	private string[] names;
	private string[] guns;
	private string[] lvls;
	private string[] temp2;
	private GameObject[] raiditems;
	private int rowscount;
	private int actions;
	private int raidtime;

	/// <summary>
	/// Localized labels are set here, so every later method that reads langdata depends on Start
	/// having run first.
	/// </summary>
	void Start () {
		langdata = null;
		langdata = locale.langdata;
		title.text = langdata [97];
		choosebtn.text = langdata [98];
		startbtn.text = langdata [99];
		bullets.text = langdata [100] + ":";
		med.text = langdata [101] + ":";
		duration.text = langdata [102] + ":";
		h2.text = langdata [103];
		h4.text = langdata [104];
		h6.text = langdata [105];
		rctitle.text = langdata [106];
		rcheader.text = langdata [107];
		rcbutton.text = langdata [110];
	}

	//Basic settings
	public void DefaultRaid(){
		bcount.text = "0";
		mcount.text = "0";
		h2check.isOn = true;
		h4check.isOn = false;
		h6check.isOn = false;
		RaidListLoad ();
	}

	public void BulletsPlus(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		// The cap is the player's stock shown in mainbullets, so the counter can never go above
		// what is owned.
		if((int.Parse(bcount.text) + 1) <= int.Parse(mainbullets.text)){
			bcount.text = (int.Parse(bcount.text) + 1).ToString ();
		}
	}

	public void BulletsMinus(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		// Comparing the text with "0" keeps the counter from going negative.
		if (bcount.text != "0") {
			bcount.text = (int.Parse (bcount.text) - 1).ToString ();
		}
	}

	public void MedsPlus(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		if((int.Parse(mcount.text) + 1) <= int.Parse(mainmeds.text)){
			mcount.text = (int.Parse(mcount.text) + 1).ToString ();
		}
	}

	public void MedsMinus(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		if (mcount.text != "0") {
			mcount.text = (int.Parse (mcount.text) - 1).ToString ();
		}
	}

	public void BulletsPlus10(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		// Near the cap the step drops to one. For example, with 25 owned and 20 chosen, 30 is over
		// the cap, so BulletsPlus gives 21. The fallback call plays the click a second time.
		if((int.Parse(bcount.text) + 10) <= int.Parse(mainbullets.text)){
			bcount.text = (int.Parse(bcount.text) + 10).ToString ();
		} else {
			BulletsPlus ();
		}
	}

	public void BulletsMinus10(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		// Below ten the step drops to one. For example, 7 becomes 6, not 0.
		if ((int.Parse (bcount.text) - 10) >= 0) {
			bcount.text = (int.Parse (bcount.text) - 10).ToString ();
		} else {
			BulletsMinus ();
		}
	}

	public void MedsPlus10(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		if((int.Parse(mcount.text) + 10) <= int.Parse(mainmeds.text)){
			mcount.text = (int.Parse(mcount.text) + 10).ToString ();
		} else {
			MedsPlus ();
		}
	}

	public void MedsMinus10(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		if ((int.Parse (mcount.text) - 10) >= 0) {
			mcount.text = (int.Parse (mcount.text) - 10).ToString ();
		} else {
			MedsMinus ();
		}
	}

	public void H2On(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		// The three duration toggles are kept exclusive only when one is switched on. Switching
		// one off leaves all three off, and RaidStart catches that case with its h flag.
		if (h2check.isOn) {
			h4check.isOn = false;
			h6check.isOn = false;
		}
	}

	public void H4On(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		if (h4check.isOn) {
			h2check.isOn = false;
			h6check.isOn = false;
		}
	}

	public void H6On(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		if (h6check.isOn) {
			h2check.isOn = false;
			h4check.isOn = false;
		}
	}
		
	// Raid composition
	public void RaidChooseOpen(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		raidchcanv.enabled = true;
		// With more than four people, the panel is widened by 32 units for each extra row. For
		// example, 6 rows give offsetMin.x = -64, which matches the -32 * a spacing used for the
		// rows below.
		content2.offsetMax = new Vector2 (0, 0);
		rowscount = int.Parse(sql.Query ("SELECT COUNT(*) FROM People", 1) [0]);
		if (rowscount > 4) {
			content2.offsetMin = new Vector2 (-32 * (rowscount - 4), 0);
		}
		actions = GameObject.Find ("Main Camera").GetComponent<DaysTimer> ().actions;
		// If there are fewer people than actions, the limit is one less than actions. For example,
		// with actions 3 and 2 people, the shown limit is 2. MakeRaidChoose repeats this rule with
		// the stored rowscount and actions.
		if (rowscount >= actions) {
			rcinfo.text = langdata [108] + " " + actions + " " + langdata [109];
		} else {
			rcinfo.text = langdata [108] + " " + (actions-1) + " " + langdata [109];
		}
		names = null;
		// Three separate queries are read by the same index a, so they rely on the table returning
		// rows in the same order each time. Each result has 100 slots, and unfilled slots are
		// null, which is where the loop stops.
		names = sql.MassQuery ("SELECT Name from People", 100);
		guns = null;
		guns = sql.MassQuery ("SELECT Gun from People", 100);
		lvls = null;
		lvls = sql.MassQuery ("SELECT Lvl from People", 100);
		for (int a = 0; a < names.Length; a++) {
			if (names [a] == null) {
				break;
			}
			tempraiditem2 = Instantiate (raiditem2, raiditem2.transform.position, raiditem2.transform.rotation);
			tempraiditem2.GetComponent<Raiditem2> ().gunname.text = guns[a];
			tempraiditem2.GetComponent<Raiditem2> ().gunlvl.text = lvls[a];
			tempraiditem2.GetComponent<Raiditem2> ().gunowner.text = names[a];
			tempraiditem2.GetComponent<Raiditem2> ().survcheck.isOn = false;
			tempraiditem2.transform.SetParent(content2);
			tempraiditem2.transform.localScale=new Vector3(1,1,1);
			tempraiditem2.transform.localPosition = new Vector3 (-32 * a, 0, 0);
		}
	}

	public void RaidChooseClose(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		// Clearing the rows and reloading the squad list refreshes content1 with whatever
		// MakeRaidChoose just wrote.
		RaidChooseClear ();
		raidchcanv.enabled = false;
		RaidListClear ();
		RaidListLoad ();
	}

	public void RaidChooseClear(){
		raiditems = GameObject.FindGameObjectsWithTag ("Raiditem2");
		for (int a = 0; a < raiditems.Length; a++) {
			Destroy (raiditems [a]);
		}
		content2.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
	}

	public void MakeRaidChoose(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		// The rows are found by their tag, so only objects tagged Raiditem2 are counted.
		raiditems = GameObject.FindGameObjectsWithTag ("Raiditem2");
		int count=0, actions_temp=0;
		for (int a = 0; a < raiditems.Length; a++) {
			if (raiditems [a].GetComponent<Raiditem2> ().survcheck.isOn) {
				count=count+1;
			}
		}
		// rowscount here still holds the People count from RaidChooseOpen, because RaidListLoad
		// only overwrites it after this check.
		if (rowscount >= actions) {
			actions_temp = actions;
		} else {
			actions_temp = actions - 1;
		}
		if (count <= actions_temp) {
			// An accepted choice replaces the whole squad: Raidpeople is emptied and refilled by
			// name from People. Choosing nobody leaves it empty.
			sql.NonQuery ("DELETE FROM Raidpeople");
			for (int a = 0; a < raiditems.Length; a++) {
				if (raiditems [a].GetComponent<Raiditem2> ().survcheck.isOn) {
					// Names are matched by text, so people sharing a name would all be copied.
					sql.NonQuery ("INSERT INTO Raidpeople SELECT * FROM People WHERE Name='" + EscapeSql (raiditems [a].GetComponent<Raiditem2> ().gunowner.text) + "'");
				}
			}
			RaidChooseClose ();
		} else {
			GameObject.Find ("Main Camera").GetComponent<InGameUI> ().WarningOpen (langdata [111]);
		}
	}
		
	public void RaidListLoad(){
		content1.offsetMax = new Vector2 (0, 0);
		rowscount = int.Parse(sql.Query ("SELECT COUNT(*) FROM Raidpeople", 1) [0]);
		// Same scrolling rule as the choose panel, with 20 units per row and nine rows visible
		// before the panel widens.
		if (rowscount > 9) {
			content1.offsetMin = new Vector2 (-20 * (rowscount - 9), 0);
		}
		names = null;
		names = sql.MassQuery ("SELECT Name from Raidpeople", 100);
		guns = null;
		guns = sql.MassQuery ("SELECT Gun from Raidpeople", 100);
		lvls = null;
		lvls = sql.MassQuery ("SELECT Lvl from Raidpeople", 100);
		for (int a = 0; a < names.Length; a++) {
			if (names [a] == null) {
				break;
			}
			tempraiditem1 = Instantiate (raiditem1, raiditem1.transform.position, raiditem1.transform.rotation);
			tempraiditem1.GetComponent<Raiditem1> ().gunname.text = guns[a];
			tempraiditem1.GetComponent<Raiditem1> ().gunlvl.text = lvls[a];
			tempraiditem1.GetComponent<Raiditem1> ().gunowner.text = names[a];
			tempraiditem1.transform.SetParent(content1);
			tempraiditem1.transform.localScale=new Vector3(1,1,1);
			tempraiditem1.transform.localPosition = new Vector3 (-20 * a, 0, 0);
		}
	}

	public void RaidListClear(){
		raiditems = GameObject.FindGameObjectsWithTag ("Raiditem1");
		for (int a = 0; a < raiditems.Length; a++) {
			Destroy (raiditems [a]);
		}
		content1.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
	}

	public void RaidStart(){
		GameObject.Find ("Main Camera").GetComponent<InGameUI> ().click.Play ();
		// The single & evaluates both parses, so both counters must hold integer text.
		if (int.Parse (bcount.text) > 0 & int.Parse (mcount.text) > 0) {
			raiditems = GameObject.FindGameObjectsWithTag ("Raiditem1");
			if (raiditems.Length > 0) {
				bool h = false;
				if (h2check.isOn) {
					h = true;
					raidtime = 2;
				} else if (h4check.isOn) {
					h = true;
					raidtime = 4;
				} else if (h6check.isOn) {
					h = true;
					raidtime = 6;
				}
				if (h) {
					// DataLoad.raidtime is the remaining raid-hour budget. The chosen duration
					// must fit inside it, and it is reduced and saved to Progress before any rows
					// are moved.
					if (GameObject.Find ("Main Camera").GetComponent<DataLoad> ().raidtime - raidtime >= 0) {
						if (GameObject.Find ("Main Camera").GetComponent<DaysTimer> ().stack == 0) {
							GameObject.Find ("Main Camera").GetComponent<DataLoad> ().raidtime = GameObject.Find ("Main Camera").GetComponent<DataLoad> ().raidtime - raidtime;
							sql.NonQuery ("UPDATE Progress set Value='" + GameObject.Find ("Main Camera").GetComponent<DataLoad> ().raidtime + "' WHERE Name='Raidtime'");
							//Moving all raiders from People and Guns
							names = null;
							names = sql.MassQuery ("SELECT Name from Raidpeople", 100);
							// This loop reads every slot of the result and does not stop at a
							// null. EscapeSql passes null through, and concatenation treats it as
							// empty text.
							for (int all = 0; all < names.Length; all++) {
								sql.NonQuery ("DELETE FROM People Where Name='" + EscapeSql (names [all]) + "'");
								// Each raider's guns are copied to Raidguns before they are
								// deleted from Guns, so this order keeps the weapons for the raid.
								sql.NonQuery ("INSERT INTO Raidguns SELECT * FROM Guns WHERE Owner='" + EscapeSql (names [all]) + "'");
								sql.NonQuery ("DELETE FROM Guns Where Owner='" + EscapeSql (names [all]) + "'");
							}
							// The values are stored as Base64 of their UTF-8 text. This is an
							// encoding only, and whatever reads them must decode it the same way.
							bytesToEncode = Encoding.UTF8.GetBytes (bcount.text);
							PlayerPrefs.SetString ("bullets", Convert.ToBase64String (bytesToEncode));
							bytesToEncode = Encoding.UTF8.GetBytes (mcount.text);
							PlayerPrefs.SetString ("meds", Convert.ToBase64String (bytesToEncode));
							tbullets.text = (int.Parse (tbullets.text) - int.Parse (bcount.text)).ToString ();
							tmeds.text = (int.Parse (tmeds.text) - int.Parse (mcount.text)).ToString ();
							GameObject.Find ("Main Camera").GetComponent<DataLoad> ().WriteRes();
							// Each member of the squad costs one action.
							GameObject.Find ("Main Camera").GetComponent<DaysTimer> ().actions = GameObject.Find ("Main Camera").GetComponent<DaysTimer> ().actions - int.Parse(sql.Query ("SELECT COUNT(*) FROM Raidpeople", 1) [0]);
							GameObject.Find ("Main Camera").GetComponent<DaysTimer> ().WriteActions ();
							bytesToEncode = Encoding.UTF8.GetBytes (raidtime.ToString());
							PlayerPrefs.SetString ("raidtime", Convert.ToBase64String (bytesToEncode)); 
							bytesToEncode = Encoding.UTF8.GetBytes (GameObject.Find ("Main Camera").GetComponent<DaysTimer> ().day.ToString());
							PlayerPrefs.SetString ("day", Convert.ToBase64String (bytesToEncode)); 
							string numberofBeds = sql.Request ("Buildings", "SingleBed");
							temp2 = null;
							temp2 = sql.Query ("SELECT COUNT(*) FROM People", 1);
							// People is counted after the raiders were deleted, so the two counts
							// together give the full population. For example, with 3 beds, 2
							// people at home and 2 raiders, 3 + 2 - 4 = 1 free bed.
							int numberofFreeBeds = int.Parse(numberofBeds) + 2 - (int.Parse (temp2 [0]) + int.Parse (sql.Query ("SELECT COUNT(*) FROM Raidpeople", 1) [0]));
							bytesToEncode = Encoding.UTF8.GetBytes (numberofFreeBeds.ToString());
							PlayerPrefs.SetString ("beds", Convert.ToBase64String (bytesToEncode)); 
							SceneManager.LoadScene (4);
						} else {
							if (locale.lang == "RU") {
								GameObject.Find ("Main Camera").GetComponent<InGameUI> ().WarningOpen ("Вы не можете отправиться в рейд пока не завершите все начатые задачи");
							} else {
								GameObject.Find ("Main Camera").GetComponent<InGameUI> ().WarningOpen ("You cannot go to the raid till you complete all your tasks");
							}
						}
					} else {
						GameObject.Find ("Main Camera").GetComponent<InGameUI> ().WarningOpen (langdata [129]+" "+GameObject.Find ("Main Camera").GetComponent<DataLoad> ().raidtime);
					}
				} else {
					GameObject.Find ("Main Camera").GetComponent<InGameUI> ().WarningOpen (langdata [112]);
				}
			} else {
				GameObject.Find ("Main Camera").GetComponent<InGameUI> ().WarningOpen (langdata [113]);
			}
		} else {
			GameObject.Find ("Main Camera").GetComponent<InGameUI> ().WarningOpen (langdata [114]);
		}
	}

	/// <summary>
	/// Doubles single quotes so names can go inside quoted SQL literals. For example, O'Neil
	/// becomes O''Neil. Null comes back unchanged.
	/// </summary>
	private static string EscapeSql(string value){
		if (value == null) {
			return null;
		}
		return value.Replace ("'", "''");
	}
}
