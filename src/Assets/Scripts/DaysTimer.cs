/*
 * Runs the cycle between enemy waves: Update waits until no object tagged "Enemy" is left, then
 * settles the night once and starts a countdown toward the next wave. Settling the night means
 * saving defence health, adding resources from traps and filters, feeding and watering each
 * survivor (who may die), maybe adding a new survivor, and, one time in four, running RandomEvent.
 * The Progress row Prenight records that this work is done, so a reload only restores the action
 * count. NextDay ends the countdown, from the timer or from SkipDay, and sets the next wave's size
 * and health. The UI Text fields serve as the live resource counts, which DataLoad.WriteRes is
 * then called to store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Most state is read and written through the SQL component on "Main Camera", so the Progress,
/// People, Guns and Defend tables must stay in step with the fields below.
/// </summary>
public class DaysTimer : MonoBehaviour {

		GameObject[] enemies;
		GameObject deadmenu;
		/// <summary>
		/// Number of "Enemy" objects found this frame; zero is what allows the between-waves phase
		/// to start.
		/// </summary>
		int amount;

		public GameObject deadcanvas;
		public int day = 1;

		/// <summary>
		/// Free actions for the current phase, shown in infotext and mirrored into the Progress row
		/// Actions whenever it changes.
		/// </summary>
		public int actions;

		/// <summary>
		/// Counts calls to WriteActions since the phase began; while it is above zero, SkipDay
		/// refuses to advance and the countdown adds a minute instead of ending.
		/// </summary>
		public int stack = 0;

		/// <summary>
		/// Elapsed phase time held as a DateTime that starts at midnight, so its Minute and Second
		/// give the elapsed minutes and seconds.
		/// </summary>
		DateTime timer = new DateTime ();

		public Text infotext;
		public Text daystext;
		public Text watercount;
		public Text foodcount;
		public Text bulletscount;
		public Text woodcount;
		public Text stonecount;
		public Text metalcount;
		public Text medscount;
		public Text eventinfo;
		int minutesLeft;
		int secondsLeft;
		/// <summary>
		/// Countdown targets subtracted from timer; 9 and 59 give a countdown of about ten minutes,
		/// and minutesTimer grows by one for each extension while stack is above zero.
		/// </summary>
		int minutesTimer = 9;
		int secondsTimer = 59;
		public Button skipbutton;
		public Button buildb;
		public Button survb;
		public Button gunsb;
		public Button changeb;
		public Button raidb;
		public SpriteRenderer nsky;

		public AudioSource music;
		public AudioSource click;

		/// <summary>
		/// True once the current between-waves phase has been set up, so that setup runs a single
		/// time; NextDay clears it.
		/// </summary>
		bool run;
		public GameOver gameover;
		public Canvas eventcanv;

		SQL sql;

		string survname;

		/// <summary>
		/// Guns a newly arrived survivor may start with; FoundGunsArray is the wider pool used by
		/// the find-a-gun events.
		/// </summary>
		public string[] GunsArray = new string[] { "Makarov","Glock","DE" };
		string[] FoundGunsArray = new string[] { "Makarov","Glock","Ingram","DE","AK47","M16","MP5","Dragunov",
												"Remington","M21","Ithaca","Winchester","Mossberg" };
		string track;
		string eventname;
		string eventtext;
		string eventname2;

		string[] temp;
		string[] langdata;
	int trap;
	int filter;
	/// <summary>
	/// Survivors counted in Update's upkeep loop, possibly reduced by deaths; RandomEvent reads
	/// this value as the group size when it picks a survivor.
	/// </summary>
	int peoplecount;
	/// <summary>
	/// Whether the chosen random event applied; cases that find nothing to act on clear it, so no
	/// event window is shown.
	/// </summary>
	bool eventcan;
	int lostres1;
	int lostres2;
	int lostres3;
	int foundgun;
		int foundgunlvl;
		int tempevent;
		/// <summary>
		/// Level given to new survivors and used to cap found-gun levels; worked out in Start from
		/// total kills.
		/// </summary>
		public int gamelvl;
		float tempgamelvl;
		public Translate3 locale;

	/// <summary>
	/// Doubles each single quote so a name can sit inside a single-quoted SQL literal; null is
	/// returned unchanged.
	/// </summary>
	static string EscapeSql(string value)
	{
		return value == null ? value : value.Replace ("'", "''");
	}

	void Start () {
		sql = GameObject.Find ("Main Camera").GetComponent<SQL> ();
		langdata = locale.langdata;
		// Music track choice from Settings; NextDay uses it to pick the wave music.
		track = sql.Request ("Settings", "Track");
		// Base-2 log of the Totalkilled progress value. For example, 1024 kills gives 10, so
		// gamelvl is 5, and 200 kills gives about 7.64, so gamelvl is 2. At 128 kills or fewer the
		// log is at most 7, and a value of 0 gives negative infinity, so both fall back to level
		// 1.
		tempgamelvl = Mathf.Log(int.Parse(sql.Query ("SELECT * FROM Progress WHERE Name='Totalkilled'",2)[1]), 2);
		if (tempgamelvl > 7) {
			gamelvl = Mathf.FloorToInt (tempgamelvl) - 5;
		} else {
			gamelvl = 1;
		}
	}
		
	/// <summary>
	/// Polls each frame for the end of a wave, and once the phase is running, updates the countdown
	/// text and triggers NextDay when it reaches zero.
	/// </summary>
	void Update () {
		enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		amount = enemies.Length;
		// Entered in the first frame with no enemies left; run turns true in both branches below,
		// so the sky fade and button unlocks happen once per phase.
		if (amount == 0 & run==false) {
			gameObject.GetComponent<InGameUI>().DefaultSpeed();
			StartCoroutine(NightSky());
			buildb.enabled = true;
			survb.enabled = true;
			gunsb.enabled = true;
			changeb.enabled = true;
			raidb.enabled = true;
			// Prenight "0" means this night's upkeep has not been applied yet; the flag is set to
			// "1" at the end of this branch, so a reload takes the restore branch instead of
			// charging food and water again.
			if (sql.Query ("SELECT * from Progress WHERE Name='Prenight'", 2) [1] == "0") {
				if (GameObject.FindGameObjectWithTag ("Block")) {
					// Stores the block's current health in Defend so damage from the wave carries
					// over.
					sql.NonQuery ("UPDATE Defend set Health='" + GameObject.FindGameObjectWithTag ("Block").GetComponent<BlockScript> ().curhealth.ToString () + "' WHERE Name='Block'");
				}
				if (GameObject.FindGameObjectWithTag ("Pins")) {
					sql.NonQuery ("UPDATE Defend set Health='" + GameObject.FindGameObjectWithTag ("Pins").GetComponent<PinsScript> ().curhealth.ToString () + "' WHERE Name='Pin'");
				}
				daystext.color = new Color (1, 1, 1);
				infotext.color = new Color (1, 1, 1);
				daystext.text = langdata [23] + " " + day.ToString ();
				temp = null;
				// The action count starts at one more than the number of People rows.
				temp = sql.Query ("SELECT COUNT(*) FROM People", 1);
				actions = int.Parse (temp [0]) + 1;
				sql.NonQuery ("UPDATE Progress set Value='" + actions.ToString () + "' WHERE Name='Actions'");
				sql.NonQuery ("UPDATE Progress set Value='1' WHERE Name='Completed'");
				sql.NonQuery("UPDATE Progress set Value='"+GameObject.Find("Main Camera").GetComponent<DataLoad>().killed.ToString()+"' WHERE Name='Killed'");
				GameObject.Find ("Main Camera").GetComponent<DataLoad> ().WriteRes ();
				infotext.enabled = true;
				trap = int.Parse(sql.Request("Buildings","AnimalTrap"));
				filter = int.Parse(sql.Request("Buildings","WaterFilter"));
				// Each animal trap adds 0, 1 or 2 food, since the upper bound of Random.Range is
				// excluded; water filters below do the same for water.
				for(int i=0; i<trap; i++){
					foodcount.text=(int.Parse(foodcount.text)+UnityEngine.Random.Range(0,3)).ToString();
				}
				for(int i=0; i<filter; i++){
					watercount.text=(int.Parse(watercount.text)+UnityEngine.Random.Range(0,3)).ToString();
				}
				peoplecount = actions;
				// The bound is read again on each pass, so each death shortens the loop. Each
				// survivor uses up to two food and two water: a stock of 1 drops to 0, and an
				// empty stock gives a 50% chance of a death. With 3 survivors and 5 food, food
				// goes 5, 3, 1, 0.
				for (int i = 0; i < peoplecount; i++) {
					// An empty food stock with more than one survivor left: on a coin flip, the
					// row at offset peoplecount-1, counted after the decrement, is removed, shown
					// in a death window, and has its guns set back to owner '0'.
					if (int.Parse (foodcount.text) == 0 & peoplecount != 1) {
						if (UnityEngine.Random.Range (0, 2) == 1) {
							peoplecount = peoplecount - 1;
							string[] tempsurv = sql.Query ("SELECT * from People Limit 1 OFFSET " + (peoplecount - 1).ToString (),4);
							deadmenu=Instantiate(deadcanvas,deadcanvas.transform.position,deadcanvas.transform.rotation);
							deadmenu.GetComponent<DeadMenu>().SurvDead(tempsurv[0],tempsurv[3],langdata[59],langdata[58]);
							sql.NonQuery ("DELETE from People WHERE Name='" + EscapeSql(tempsurv [0]) + "'");
							sql.NonQuery("UPDATE Guns set Owner = '0' where Owner = '"+EscapeSql(tempsurv[0])+"'");
							// The death count lives in the Main Camera's DataLoad and is saved to
							// Progress Dead right after.
							GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead = GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead + 1;
							sql.NonQuery ("UPDATE Progress set Value='" + GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead.ToString () + "' WHERE Name='Dead'");
							tempsurv = null;
						}
					} else if (int.Parse (foodcount.text) == 1) {
						foodcount.text = (int.Parse (foodcount.text) - 1).ToString ();
					} else if (int.Parse (foodcount.text) == 0 & peoplecount == 1){
						gameover.EndGame ("Food");
						run = true;
						return;
					} else {
						foodcount.text = (int.Parse (foodcount.text) - 2).ToString ();
					}
					// Same upkeep for water, with its own death message and game-over reason.
					if (int.Parse (watercount.text) == 0 & peoplecount != 1) {
						if (UnityEngine.Random.Range (0, 2) == 1) {
							peoplecount = peoplecount - 1;
							string[] tempsurv = sql.Query ("SELECT * from People Limit 1 OFFSET " + (peoplecount - 1).ToString (),4);
							deadmenu=Instantiate(deadcanvas,deadcanvas.transform.position,deadcanvas.transform.rotation);
							deadmenu.GetComponent<DeadMenu>().SurvDead(tempsurv[0],tempsurv[3],langdata[60],langdata[58]);
							sql.NonQuery ("DELETE from People WHERE Name='" + EscapeSql(tempsurv [0]) + "'");
							sql.NonQuery("UPDATE Guns set Owner = '0' where Owner = '"+EscapeSql(tempsurv[0])+"'");
							GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead = GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead + 1;
							sql.NonQuery ("UPDATE Progress set Value='" + GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead.ToString () + "' WHERE Name='Dead'");
							tempsurv = null;
						}
					} else if (int.Parse (watercount.text) == 1) {
						watercount.text = (int.Parse (watercount.text) - 1).ToString ();
					} else if (int.Parse (watercount.text) == 0 & peoplecount == 1){
						gameover.EndGame ("Water");
						run = true;
						return;
					} else {
						watercount.text = (int.Parse (watercount.text) - 2).ToString ();
					}
				}
				// Survivors who died in the loop no longer count as free actions.
				actions = peoplecount;
				// When BrainsCount returns true, a new survivor joins. Names are drawn from
				// indices 0 to 1217 and drawn again until no People row has that name. The skin is
				// 1 to 50, and the gun is one of GunsArray at gamelvl.
				if (gameObject.GetComponent<DataLoad> ().BrainsCount ()) {
					survname = gameObject.GetComponent<Names> ().NamesArray [UnityEngine.Random.Range (0, 1218)];
					while (sql.Query ("SELECT COUNT(*) FROM People WHERE Name='" + EscapeSql(survname) + "'", 1) [0] != "0") {
						survname = gameObject.GetComponent<Names> ().NamesArray [UnityEngine.Random.Range (0, 1218)];
					}
					int skin = UnityEngine.Random.Range (1, 51);
					int gun = UnityEngine.Random.Range (0, GunsArray.Length);
					sql.NonQuery ("INSERT INTO People (Name,Gun,Lvl,Skin) values ('" + EscapeSql(survname) + "','" + GunsArray [gun] + "','" + gamelvl.ToString () + "','" + skin.ToString () + "')");
					// The starting gun gets its own Guns row owned by the new survivor.
					sql.NonQuery ("INSERT INTO Guns (Gun,Lvl,Owner) values ('" + GunsArray [gun] + "','" + gamelvl.ToString () + "','" + EscapeSql(survname) + "')");
					gameObject.GetComponent<DataLoad> ().BrainsCount ();
					gameObject.GetComponent<InGameUI> ().headID = skin;
					gameObject.GetComponent<InGameUI> ().survname.text = survname;
					gameObject.GetComponent<InGameUI> ().survgun.text = langdata [57] + " " + GunsArray [gun];
					gameObject.GetComponent<InGameUI> ().NewSurvLoad ();
					// The newcomer adds one free action.
					actions = actions + 1;
				}
				gameObject.GetComponent<DataLoad> ().BrainsCount ();
				sql.NonQuery ("UPDATE Progress set Value='" + actions.ToString () + "' WHERE Name='Actions'");
				GameObject.Find ("Main Camera").GetComponent<DataLoad> ().WriteRes ();
				gameObject.GetComponent<DataLoad> ().ReloadPeople ();
				// Resets the raid timer to 6 both in Progress and in DataLoad.
				sql.NonQuery("UPDATE Progress set Value='"+6+"' WHERE Name='Raidtime'");
				GameObject.Find("Main Camera").GetComponent<DataLoad>().raidtime = 6;
				stack = 0;
				gameObject.GetComponent<InGameUI> ().awardbutton.SetActive (true);
				// Marks the upkeep as done; it must come after all the writes above so an
				// interrupted setup is run again.
				sql.NonQuery ("UPDATE Progress set Value='1' WHERE Name='Prenight'");
				run = true;
				// Random.Range(0,4) gives 0 to 3, so a random event fires one time in four.
				int rand=UnityEngine.Random.Range(0,4);
				if(rand==0){
					RandomEvent();
				}
			} else {
				daystext.color = new Color (1, 1, 1);
				infotext.color = new Color (1, 1, 1);
				daystext.text = langdata [23] + " " + day.ToString ();
				actions = int.Parse (sql.Query ("SELECT * from Progress WHERE Name='Actions'", 2) [1]);
				infotext.enabled = true;
				stack = 0;
				run = true;
			}
		}
		// Counts down the between-waves phase. For example, after 125 seconds the timer reads
		// 0:02:05, giving 7 minutes and 54 seconds left.
		if (run) {
			timer = timer.AddSeconds (Time.deltaTime);
			minutesLeft = minutesTimer - timer.Minute;
			secondsLeft = secondsTimer - timer.Second;
			// Under one minute left, only seconds are shown.
			if (minutesLeft > 0) {
					infotext.text = langdata[35]+" "+actions.ToString()+". "+langdata [36]+" "+minutesLeft+" "+langdata [37]+" "+secondsLeft+" "+langdata [38];
			} else {
					infotext.text = langdata[35]+" "+actions.ToString()+". "+langdata [36]+" "+secondsLeft+" "+langdata [38];
			}
			// Both reach zero at 9:59 of elapsed time. If stack is above zero, minutesTimer grows
			// by one, so the display shows 1 minute 0 seconds and the check next passes at 10:59.
			if (minutesLeft == 0 && secondsLeft == 0) {
				if (stack == 0) {
					NextDay ();
					minutesTimer = 9;
					secondsTimer = 59;
				} else {
					minutesTimer = minutesTimer + 1;
					secondsTimer = 59;
				}
			}
		}
	}
	/// <summary>
	/// Button handler to start the next wave early; it is refused with warning text langdata[122]
	/// while stack is above zero.
	/// </summary>
	public void SkipDay()
	{
			GameObject.Find("Main Camera").GetComponent<InGameUI>().click.Play();
			if(stack==0){
				NextDay ();
			} else {
				GameObject.Find ("Main Camera").GetComponent<InGameUI> ().WarningOpen (langdata [122]);
			}
	
	}

	/// <summary>
	/// Moves from the between-waves phase to the next wave. It clears Prenight so the next cleared
	/// wave runs its upkeep, resets the timer, and increases day. It sets up Spawn for the new
	/// wave: on day 3 that is 15 enemies with 80 health. It stores the state, turns this component
	/// and the five menu buttons off, and restarts the music if it is playing.
	/// </summary>
	void NextDay()
	{
		gameObject.GetComponent<InGameUI>().speedbutton.SetActive(true);
		gameObject.GetComponent<InGameUI> ().awardbutton.SetActive (false);
		sql.NonQuery ("UPDATE Progress set Value='0' WHERE Name='Prenight'");
		gameObject.GetComponent<DataLoad> ().ReloadPeople ();
		gameObject.GetComponent<DataLoad> ().ReloadPlayer ();
		run = false;
		StartCoroutine (DaySky ());
		daystext.color = new Color (0.196f, 0.196f, 0.196f);
		infotext.color = new Color (0.196f, 0.196f, 0.196f);
		skipbutton.gameObject.SetActive (false);
		// A fresh DateTime restarts the elapsed count at zero for the next phase.
		timer = new DateTime ();
		infotext.enabled = false;
		day = day+1;
		gameObject.GetComponent<Spawn> ().zcount = 0;
		// Wave size grows by five per day, and the wave slider's maximum matches it.
		gameObject.GetComponent<Spawn> ().maxamount = 5 * day;
		gameObject.GetComponent<Spawn> ().waveslider.value = 0;
		gameObject.GetComponent<Spawn>().waveslider.maxValue = 5 * day;
		// Enemy health grows by 10 per day from a base of 50.
		gameObject.GetComponent<Spawn> ().zhealth = 10 * day + 50;
		gameObject.GetComponent<Spawn> ().enabled = true;

		daystext.text = langdata[22]+" "+day.ToString ();
		sql.NonQuery ("UPDATE Progress set Value='" + day.ToString () + "' WHERE Name='Day'");
		sql.NonQuery ("UPDATE Progress set Value='0' WHERE Name='Completed'");
		GameObject.Find ("Main Camera").GetComponent<DataLoad> ().WriteRes ();
		// Stops this Update from running during the wave.
		gameObject.GetComponent<DaysTimer> ().enabled = false;
		buildb.enabled = false;
		survb.enabled = false;
		gunsb.enabled = false;
		changeb.enabled = false;
		raidb.enabled = false;
		if (music.isPlaying) {
			// Track values other than "1", "2" or "3" keep the current clip and play it again.
			switch (track) {
			case "1":
				music.clip = Resources.Load<AudioClip> ("forest");
				music.volume = 1f;
				break;
			case "2":
				music.clip = Resources.Load<AudioClip> ("epic");
				music.volume = 0.5f;
				break;
			case "3":
				music.clip = Resources.Load<AudioClip> ("ska");
				music.volume = 0.5f;
				break;
			}
			music.Play ();
		}
	}
	/// <summary>
	/// Raises the night sprite's alpha by 0.02 in each of 50 steps 0.02 s apart, so about one
	/// second and 1.0 of alpha in total. After the last step it shows the skip button and, if the
	/// second Settings field is "1", plays the night clip.
	/// </summary>
	IEnumerator NightSky ()
	{
		for (int i = 1; i <= 50; i++) {
			Color color = nsky.color;
			color.a = color.a + 0.02f;
			nsky.color = color;
			yield return new WaitForSeconds (0.02f);
			if (i == 50) {
				skipbutton.gameObject.SetActive (true);
					temp = null;
					temp = sql.Query ("SELECT * from Settings", 4);
					if (temp [1] == "1") {
						music.clip = Resources.Load<AudioClip> ("night");
						music.volume = 1f;
						music.Play ();
					}
			}
		}
	}
	/// <summary>
	/// Reverses NightSky, lowering alpha by 0.02 in each of 50 steps; started from NextDay.
	/// </summary>
	IEnumerator DaySky ()
	{
		for (int i = 1; i <= 50; i++) {
			Color color = nsky.color;
			color.a = color.a - 0.02f;
			nsky.color = color; 
			yield return new WaitForSeconds (0.02f);
		}
	}

	/// <summary>
	/// Saves the current action count and increases stack, which blocks SkipDay and extends the
	/// countdown until Update resets stack at the next phase.
	/// </summary>
	public void WriteActions()
	{
		sql.NonQuery("UPDATE Progress set Value='"+actions.ToString()+"' WHERE Name='Actions'");
		stack++;
	}

	/// <summary>
	/// Picks and applies one event, called from Update after upkeep. Before day 8 only cases 0 to 5
	/// can come up; from day 8, cases 0 to 12. It uses peoplecount from the last upkeep, and at the
	/// end shows eventtext only if eventcan is still true.
	/// </summary>
	public void RandomEvent(){
			eventcan = true;
		if (day > 7) {
			tempevent = UnityEngine.Random.Range (0, 13);
		} else {
			tempevent = UnityEngine.Random.Range (0, 6);
		}
		switch (tempevent) {
		case 0:
			if (peoplecount > 1) {
				// Random.Range(1, peoplecount) minus one gives an offset from 0 to peoplecount-2;
				// with 4 survivors that is rows 0 to 2. The same selection is used in the other
				// cases that name a survivor.
				eventname = sql.Query ("SELECT Name FROM People LIMIT 1 OFFSET " + (UnityEngine.Random.Range (1, (peoplecount)) - 1), 1) [0];
					if (locale.lang == "RU") {
						eventtext = eventname + " пошел по нужде и обнаружил ящик энергетиков.\r\nСвободные люди: +" + peoplecount;
					} else {
						eventtext = eventname + " had to go pee and found a box with energy drinks.\r\nFree people: +" + peoplecount;
					}
				// Adds peoplecount free actions, where case 6 below sets them to zero.
				actions = actions + peoplecount;
				sql.NonQuery ("UPDATE Progress set Value='" + actions.ToString () + "' WHERE Name='Actions'");
			} else {
				eventcan = false;
			}
			break;
		case 6:
				if (locale.lang == "RU") {
					eventtext = "В одном из ящиков были просроченные консервы. Вся группа страдает диареей.\r\nСвободные люди: -" + peoplecount;
				} else {
					eventtext = "Expired canned food was in one of the boxes. All members of the group have diarrhea.\r\nFree people: -" + peoplecount;
				}
			actions = 0;
			sql.NonQuery ("UPDATE Progress set Value='" + actions.ToString () + "' WHERE Name='Actions'");
			break;
		case 7:
			// Skipped when food is "0". Otherwise up to one less than the food stock is eaten:
			// with 10 food, 1 to 9 is lost.
			if (foodcount.text != "0") {
				lostres1 = UnityEngine.Random.Range (1, int.Parse (foodcount.text));
				foodcount.text = (int.Parse (foodcount.text) - lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Медведь пробрался на кухню и сожрал часть запасов.\r\nЕда: -" + lostres1;
					} else {
						eventtext = "A bear found its way to the kitchen and ate some food.\r\nFood: -" + lostres1;
					}
				gameObject.GetComponent<DataLoad> ().WriteRes ();
			} else {
				eventcan = false;
			}
			break;
		case 1:
			lostres1 = UnityEngine.Random.Range (2, 40);
			foodcount.text = (int.Parse (foodcount.text) + lostres1).ToString ();
				if (locale.lang == "RU") {
					eventtext = "В дом пробрался медведь. Мы пристрелили его, никто не пострадал.\r\nЕда: +" + lostres1;
				} else {
					eventtext = "A bear found its way to the house. We shot it, nobody was injured.\r\nFood: +" + lostres1;
				}
			gameObject.GetComponent<DataLoad> ().WriteRes ();
			break;
		case 8:
			if (bulletscount.text != "0") {
				// The integer division happens before RoundToInt, so odd counts round down. With 9
				// bullets, 9/2 is 4 and Random.Range(1,4) takes 1 to 3.
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (bulletscount.text) / 2));
				bulletscount.text = (int.Parse (bulletscount.text) - lostres1).ToString ();
				if (locale.lang == "RU") {
					eventtext = "Ночью в арсенале сдетонировал боекомплект. Часть патронов потеряна.\r\nПатроны: -" + lostres1;
				} else {
					eventtext = "Ammunition detonated in the arsenal at night. Part of bullets was lost.\r\nBullets: -" + lostres1;
				}
				gameObject.GetComponent<DataLoad> ().WriteRes ();
			} else {
				eventcan = false;
			}
			break;
		case 2:
			// Random.Range(1,8) picks one of seven resources, 1 to 7. Each gain is 1 to half the
			// current stock minus one: with 10 food, 1 to 4 is added. Case 3 below has the same
			// structure.
			switch (UnityEngine.Random.Range (1, 8)) {
			case 1:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (bulletscount.text) / 2));
				bulletscount.text = (int.Parse (bulletscount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Бродя по округе вы кое-что нашли.\r\nПатроны: +" + lostres1;
					} else {
						eventtext = "Roaming around you found something.\r\nBullets: +" + lostres1;
					}
				break;
			case 2:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (foodcount.text) / 2));
				foodcount.text = (int.Parse (foodcount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Бродя по округе вы кое-что нашли.\r\nЕда: +" + lostres1;
					} else {
						eventtext = "Roaming around you found something.\r\nFood: +" + lostres1;
					}
				break;
			case 3:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (watercount.text) / 2));
				watercount.text = (int.Parse (watercount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Бродя по округе вы кое-что нашли.\r\nВода: +" + lostres1;
					} else {
						eventtext = "Roaming around you found something.\r\nWater: +" + lostres1;
					}
				break;
			case 4:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (woodcount.text) / 2));
				woodcount.text = (int.Parse (woodcount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Бродя по округе вы кое-что нашли.\r\nДерево: +" + lostres1;
					} else {
						eventtext = "Roaming around you found something.\r\nWood: +" + lostres1;
					}
				break;
			case 5:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (stonecount.text) / 2));
				stonecount.text = (int.Parse (stonecount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Бродя по округе вы кое-что нашли.\r\nКамень: +" + lostres1;
					} else {
						eventtext = "Roaming around you found something.\r\nStone: +" + lostres1;
					}
				break;
			case 6:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (metalcount.text) / 2));
				metalcount.text = (int.Parse (metalcount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Бродя по округе вы кое-что нашли.\r\nЖелезо: +" + lostres1;
					} else {
						eventtext = "Roaming around you found something.\r\nMetal: +" + lostres1;
					}
				break;
			case 7:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (medscount.text) / 2));
				medscount.text = (int.Parse (medscount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Бродя по округе вы кое-что нашли.\r\nАптечки: +" + lostres1;
					} else {
						eventtext = "Roaming around you found something.\r\nMedkit: +" + lostres1;
					}
				break;
			}
			// Saves the changed resource counts shown in the Text fields.
			gameObject.GetComponent<DataLoad> ().WriteRes ();
			break;
		case 3:
			switch (UnityEngine.Random.Range (1, 8)) {
			case 1:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (bulletscount.text) / 2));
				bulletscount.text = (int.Parse (bulletscount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что подарил.\r\nПатроны: +" + lostres1;
					} else {
						eventtext = "A mysterious man has visited us today, he presented something.\r\nBullets: +" + lostres1;
					}
				break;
			case 2:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (foodcount.text) / 2));
				foodcount.text = (int.Parse (foodcount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что подарил.\r\nЕда: +" + lostres1;
					} else {
						eventtext = "A mysterious man has visited us today, he presented something.\r\nFood: +" + lostres1;
					}
				break;
			case 3:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (watercount.text) / 2));
				watercount.text = (int.Parse (watercount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что подарил.\r\nВода: +" + lostres1;
					} else {
						eventtext = "A mysterious man has visited us today, he presented something.\r\nWater: +" + lostres1;
					}
				break;
			case 4:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (woodcount.text) / 2));
				woodcount.text = (int.Parse (woodcount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что подарил.\r\nДерево: +" + lostres1;
					} else {
						eventtext = "A mysterious man has visited us today, he presented something.\r\nWood: +" + lostres1;
					}
				break;
			case 5:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (stonecount.text) / 2));
				stonecount.text = (int.Parse (stonecount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что подарил.\r\nКамень: +" + lostres1;
					} else {
						eventtext = "A mysterious man has visited us today, he presented something.\r\nStone: +" + lostres1;
					}
				break;
			case 6:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (metalcount.text) / 2));
				metalcount.text = (int.Parse (metalcount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что подарил.\r\nЖелезо: +" + lostres1;
					} else {
						eventtext = "A mysterious man has visited us today, he presented something.\r\nMetal: +" + lostres1;
					}
				break;
			case 7:
				lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (medscount.text) / 2));
				medscount.text = (int.Parse (medscount.text) + lostres1).ToString ();
					if (locale.lang == "RU") {
						eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что подарил.\r\nАптечки: +" + lostres1;
					} else {
						eventtext = "A mysterious man has visited us today, he presented something.\r\nMedkit: +" + lostres1;
					}
				break;
			}
			gameObject.GetComponent<DataLoad> ().WriteRes ();
			break;
		case 9:
			// The loss form of case 3: each resource is checked for "0" first, and an empty stock
			// cancels the event window instead of changing anything.
			switch (UnityEngine.Random.Range (1, 8)) {
			case 1:
				if (bulletscount.text != "0") {
					lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (bulletscount.text) / 2));
					bulletscount.text = (int.Parse (bulletscount.text) - lostres1).ToString ();
						if (locale.lang == "RU") {
							eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что украл.\r\nПатроны: -" + lostres1;
						} else {
							eventtext = "A mysterious man has visited us today, he stole something.\r\nBullets: -" + lostres1;
						}
				} else {
					eventcan = false;
				}
				break;
			case 2:
				if (foodcount.text != "0") {
					lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (foodcount.text) / 2));
					foodcount.text = (int.Parse (foodcount.text) - lostres1).ToString ();
						if (locale.lang == "RU") {
							eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что украл.\r\nЕда: -" + lostres1;
						} else {
							eventtext = "A mysterious man has visited us today, he stole something.\r\nFood: -" + lostres1;
						}
				} else {
					eventcan = false;
				}
				break;
			case 3:
				if (watercount.text != "0") {
					lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (watercount.text) / 2));
					watercount.text = (int.Parse (watercount.text) - lostres1).ToString ();
						if (locale.lang == "RU") {
							eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что украл.\r\nВода: -" + lostres1;
						} else {
							eventtext = "A mysterious man has visited us today, he stole something.\r\nWater: -" + lostres1;
						}
				} else {
					eventcan = false;
				}
				break;
			case 4:
				if (woodcount.text != "0") {
					lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (woodcount.text) / 2));
					woodcount.text = (int.Parse (woodcount.text) - lostres1).ToString ();
						if (locale.lang == "RU") {
							eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что украл.\r\nДерево: -" + lostres1;
						} else {
							eventtext = "A mysterious man has visited us today, he stole something.\r\nWood: -" + lostres1;
						}
				} else {
					eventcan = false;
				}
				break;
			case 5:
				if (stonecount.text != "0") {
					lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (stonecount.text) / 2));
					stonecount.text = (int.Parse (stonecount.text) - lostres1).ToString ();
						if (locale.lang == "RU") {
							eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что украл.\r\nКамень: -" + lostres1;
						} else {
							eventtext = "A mysterious man has visited us today, he stole something.\r\nStone: -" + lostres1;
						}
				} else {
					eventcan = false;
				}
				break;
			case 6:
				if (metalcount.text != "0") {
					lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (metalcount.text) / 2));
					metalcount.text = (int.Parse (metalcount.text) - lostres1).ToString ();
						if (locale.lang == "RU") {
							eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что украл.\r\nЖелезо: -" + lostres1;
						} else {
							eventtext = "A mysterious man has visited us today, he stole something.\r\nMetal: -" + lostres1;
						}
				} else {
					eventcan = false;
				}
				break;
			case 7:
				if (medscount.text != "0") {
					lostres1 = UnityEngine.Random.Range (1, Mathf.RoundToInt (int.Parse (medscount.text) / 2));
					medscount.text = (int.Parse (medscount.text) - lostres1).ToString ();
						if (locale.lang == "RU") {
							eventtext = "Сегодня днем нас навестил загадочный человек, он кое-что украл.\r\nАптечки: -" + lostres1;
						} else {
							eventtext = "A mysterious man has visited us today, he stole something.\r\nMedkit: -" + lostres1;
						}
				} else {
					eventcan = false;
				}
				break;
			}
			gameObject.GetComponent<DataLoad> ().WriteRes ();
			break;
		case 4:
			if (peoplecount > 1) {
				eventname = sql.Query ("SELECT Name FROM People LIMIT 1 OFFSET " + (UnityEngine.Random.Range (1, (peoplecount)) - 1), 1) [0];
				// Adds an unowned gun (Owner '0') of any FoundGunsArray type, with level 1 to
				// gamelvl+2: at gamelvl 2 that is levels 1 to 3.
				foundgun = UnityEngine.Random.Range (0, FoundGunsArray.Length);
				foundgunlvl = UnityEngine.Random.Range (1, (gamelvl + 3));
					if(locale.lang == "RU"){
						eventtext = eventname+" нашел кое-что под кроватью.\r\n"+"+ "+FoundGunsArray[foundgun]+" "+locale.langdata[40]+" "+foundgunlvl.ToString();
					} else {
						eventtext = eventname+" found something under the bed.\r\n"+"+ "+FoundGunsArray[foundgun]+" "+locale.langdata[40]+" "+foundgunlvl.ToString();
					}
				sql.NonQuery ("INSERT INTO Guns (Gun,Lvl,Owner) values ('" + FoundGunsArray [foundgun] + "','" + foundgunlvl.ToString () + "','0')");
			} else {
				eventcan = false;
			}
			break;
		case 5:
			if (peoplecount > 1) {
				eventname = sql.Query ("SELECT Name FROM People LIMIT 1 OFFSET " + (UnityEngine.Random.Range (1, (peoplecount)) - 1), 1) [0];
				foundgun = UnityEngine.Random.Range (0, FoundGunsArray.Length);
				foundgunlvl = UnityEngine.Random.Range (1, (gamelvl + 3));
					if (locale.lang == "RU") {
						eventtext = eventname + " решил покопаться в старых вещах хижины. Он нашел:\r\n" + FoundGunsArray [foundgun] + " " + locale.langdata [40] + " " + foundgunlvl.ToString ();
					} else {
						eventtext = eventname + " took a decision to take a deeper look at the old things in the cabin. He found:\r\n" + FoundGunsArray [foundgun] + " " + locale.langdata [40] + " " + foundgunlvl.ToString ();
					}
				sql.NonQuery ("INSERT INTO Guns (Gun,Lvl,Owner) values ('" + FoundGunsArray [foundgun] + "','" + foundgunlvl.ToString () + "','0')");
			} else {
				eventcan = false;
			}
			break;
		case 10:
			// A survivor is removed for good; their guns go back to owner '0', the dead count
			// rises by one, and one free action is lost.
			if (peoplecount > 1) {
				eventname = sql.Query ("SELECT Name FROM People LIMIT 1 OFFSET " + (UnityEngine.Random.Range (1, (peoplecount)) - 1), 1) [0];
					if (locale.lang == "RU") {
						eventtext = eventname + " был укушен и мутировал. Пришлось его пристрелить.\r\nЛюди: -1";
					} else {
						eventtext = eventname + " was beaten and mutated. We had to shoot him.\r\nPeople: -1";
					}
				sql.NonQuery ("DELETE from People WHERE Name='" + EscapeSql(eventname) + "'");
				sql.NonQuery("UPDATE Guns set Owner = '0' where Owner = '"+EscapeSql(eventname)+"'");
				GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead = GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead + 1;
				sql.NonQuery ("UPDATE Progress set Value='" + GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead.ToString () + "' WHERE Name='Dead'");
				gameObject.GetComponent<DataLoad> ().ReloadPeople ();
				actions = actions - 1;
				sql.NonQuery ("UPDATE Progress set Value='" + actions.ToString () + "' WHERE Name='Actions'");
				GameObject.Find ("Main Camera").GetComponent<DataLoad> ().BrainsCount ();
			} else {
				eventcan = false;
			}
			break;
		case 11:
			// Needs at least three survivors. The second name is drawn again until it differs from
			// the first, then both are removed as in case 10, dead rises by two and actions drops
			// by two.
			if (peoplecount > 2) {
				eventname = sql.Query ("SELECT Name FROM People LIMIT 1 OFFSET " + (UnityEngine.Random.Range (1, (peoplecount)) - 1), 1) [0];
				eventname2 = sql.Query ("SELECT Name FROM People LIMIT 1 OFFSET " + (UnityEngine.Random.Range (1, (peoplecount)) - 1), 1) [0];
				while (eventname == eventname2) {
					eventname2 = sql.Query ("SELECT Name FROM People LIMIT 1 OFFSET " + (UnityEngine.Random.Range (1, (peoplecount)) - 1), 1) [0];
				}
					if (locale.lang == "RU") {
						eventtext = eventname + " скрывал, что был укушен. Когда мы его пристрелили, " + eventname2 + " уже был съеден.\r\nЛюди: -2";
					} else {
						eventtext = eventname + " didn’t tell that he was beaten. Before we shot him, he had eaten " + eventname2 + ".\r\nPeople: -2";
					}
				sql.NonQuery ("DELETE from People WHERE Name='" + EscapeSql(eventname) + "'");
				sql.NonQuery("UPDATE Guns set Owner = '0' where Owner = '"+EscapeSql(eventname)+"'");
				sql.NonQuery ("DELETE from People WHERE Name='" + EscapeSql(eventname2) + "'");
				sql.NonQuery("UPDATE Guns set Owner = '0' where Owner = '"+EscapeSql(eventname2)+"'");
				GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead = GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead + 2;
				sql.NonQuery ("UPDATE Progress set Value='" + GameObject.Find ("Main Camera").GetComponent<DataLoad> ().dead.ToString () + "' WHERE Name='Dead'");
				gameObject.GetComponent<DataLoad> ().ReloadPeople ();
				actions = actions - 2;
				sql.NonQuery ("UPDATE Progress set Value='" + actions.ToString () + "' WHERE Name='Actions'");
				GameObject.Find ("Main Camera").GetComponent<DataLoad> ().BrainsCount ();
			} else {
				eventcan = false;
			}
			break;
		case 12:
			if (peoplecount > 1) {
				eventname = sql.Query ("SELECT Name FROM People LIMIT 1 OFFSET " + (UnityEngine.Random.Range (1, (peoplecount)) - 1), 1) [0];
				// The departing survivor takes up to a quarter of bullets, food and water, less
				// one: Random.Range(0, n/4) takes 0 to n/4-1, so 20 bullets lose 0 to 4.
				lostres1 = UnityEngine.Random.Range (0, Mathf.RoundToInt (int.Parse (bulletscount.text) / 4));
				bulletscount.text = (int.Parse (bulletscount.text) - lostres1).ToString ();
				lostres2 = UnityEngine.Random.Range (0, Mathf.RoundToInt (int.Parse (foodcount.text) / 4));
				foodcount.text = (int.Parse (foodcount.text) - lostres2).ToString ();
				lostres3 = UnityEngine.Random.Range (0, Mathf.RoundToInt (int.Parse (watercount.text) / 4));
				watercount.text = (int.Parse (watercount.text) - lostres3).ToString ();
					if (locale.lang == "RU") {
						eventtext = eventname + " решил покинуть группу. Вы согласились дать ему в дорогу патроны и провизию. \r\nЛюди: -1\r\nОружие: -1\r\nПатроны: -" + lostres1 + "\r\nЕда: -" + lostres2 + "\r\nВода: -" + lostres3;
					} else {
				eventtext = eventname + " took a decision to leave the group. You agreed to give him bullets and provisions. \r\nPeople: -1\r\nGuns: -1\r\nBullets: -"+ lostres1 +"\r\nFood: -"+ lostres2 +"\r\nWater: -"+ lostres3;
			}
				sql.NonQuery ("DELETE from People WHERE Name='" + EscapeSql(eventname) + "'");
				// Unlike a death, the leaver's guns are deleted instead of going back to owner
				// '0'.
				sql.NonQuery ("DELETE from Guns WHERE Owner = '" + EscapeSql(eventname) + "'");
				gameObject.GetComponent<DataLoad> ().WriteRes ();
				gameObject.GetComponent<DataLoad> ().ReloadPeople ();
				actions = actions - 1;
				sql.NonQuery ("UPDATE Progress set Value='" + actions.ToString () + "' WHERE Name='Actions'");
				GameObject.Find ("Main Camera").GetComponent<DataLoad> ().BrainsCount ();
			} else {
				eventcan = false;
			}
			break;
		}
			// Only shows the event window when the chosen case actually applied.
			if(eventcan){
				eventinfo.text = eventtext;
				eventcanv.enabled = true;
			}
	}
	/// <summary>
	/// Button handler that plays the click sound and hides the event window.
	/// </summary>
	public void EventClose()
	{
		click.Play ();
		eventcanv.enabled = false;
	}
}
