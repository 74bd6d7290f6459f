/*
 * Drives the in-game menus: it keeps the build, people, trade, guns and raid canvases mutually
 * exclusive, decides which of the twelve build buttons can be pressed, starts build and trade
 * jobs, and runs the pause, quit, audio, reward-ad and game-speed controls. Resource stocks are
 * held as integer strings in the counter Text fields. Update reads those strings to gate the build
 * buttons, and each purchase or reward rewrites them, so the text is the live stock. Jobs go to
 * Timer or ChangeTimer components on the slider objects, and each job spends one DaysTimer action,
 * which is then written back. Settings, premium status and roster rows come from the SQL component
 * on the same GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class InGameUI : MonoBehaviour {

	/// <summary>
	/// The eleven canvases below are shown and hidden through Canvas.enabled, not by deactivating
	/// their GameObjects, so their children stay active while hidden.
	/// </summary>
	public Canvas build;
	public Canvas pause;
	public Canvas toppanel;
	public Canvas newsurv;
	public Canvas survs;
	public Canvas change;
	public Canvas guns;
	public Canvas deadcanv;
	public Canvas quitcanv;
	public Canvas raidcanv;
	public Canvas warningcanv;
	public Canvas awardwcanv;
	public Canvas awardyescanv;

	public RectTransform content;
	public RectTransform survcontent;
	public ScrollRect scroll;
	/// <summary>
	/// The twelve build buttons are toggled through Button.enabled in Update, and that toggle is
	/// the only stock check before a Build*Button handler spends resources.
	/// </summary>
	public Button build1b;
	public Button build2b;
	public Button build3b;
	public Button build4b;
	public Button build5b;
	public Button build6b;
	public Button build7b;
	public Button build8b;
	public Button build9b;
	public Button build10b;
	public Button build11b;
	public Button build12b;
	public Button lbuildb;
	public Button pauseb;

	/// <summary>
	/// Each sliderN carries the Timer that runs build job N. changeslider carries the ChangeTimer
	/// for trades. All of them start inactive and are activated when their job begins.
	/// </summary>
	public GameObject slider1;
	public GameObject slider2;
	public GameObject slider3;
	public GameObject slider4;
	public GameObject slider5;
	public GameObject slider6;
	public GameObject slider7;
	public GameObject slider8;
	public GameObject slider9;
	public GameObject slider10;
	public GameObject slider11;
	public GameObject slider12;
	public GameObject changeslider;
	public GameObject gunsslider;
	public GameObject raidslider;
	public GameObject awardbutton;
	public GameObject speedbutton;

	/// <summary>
	/// survtile is the template cloned for every roster tile in SurvsOpen. tempsurvtile holds only
	/// the clone currently being filled in.
	/// </summary>
	public GameObject survtile;
	public GameObject tempsurvtile;

	public BuildMenu buildmenu;
	public RaidMenu raidmenu;
	public Translate3 locale;
	
	public AudioSource click;

	public Image newsurvhead;
	public Image deadpic;

	public Text woodcount;
	public Text metalcount;
	public Text foodcount;
	public Text watercount;
	public Text stonecount;
	public Text medcount;
	public Text bulletscount;
	public Text soundtext;
	public Text musictext;
	public Text survname;
	public Text survgun;
	public Text deadname;
	public Text deadinfo;
	public Text warningtext;
	public Text awardwtext;
	public Text atitletext;
	public Text aclosetext;
	public Text abulletstext;
	public Text afoodtext;
	public Text awatertext;
	public Text awoodtext;
	public Text astonetext;
	public Text ametaltext;
	public Text amedstext;

	/// <summary>
	/// headID picks the folder under Characters/People from which NewSurvLoad loads the head
	/// sprite.
	/// </summary>
	public int headID;
	/// <summary>
	/// scheck and mcheck cache the Sounds and Music settings read in PauseMenuEnter. SoundSwitch
	/// and MusicSwitch flip them, so those switches need the pause menu to have been opened first.
	/// </summary>
	private bool scheck;
	private bool mcheck;
	/// <summary>
	/// rowscount is the People row count plus one for the player, and SurvsOpen uses it to size the
	/// scroll content.
	/// </summary>
	private int rowscount;
	private int xpos;
	private int ypos;
	/// <summary>
	/// The a* fields hold the amounts granted by the last finished rewarded video, so AwardResult
	/// can both add them to the stock and show them.
	/// </summary>
	private int abullets;
	private int afood;
	private int awater;
	private int awood;
	private int astone;
	private int ametal;
	private int ameds;
	/// <summary>
	/// gamelvl is copied from DaysTimer on each reward and scales the upper bound of every reward
	/// roll.
	/// </summary>
	private int gamelvl;

	private GameObject[] survtiles;
	public string[] langdata;

	/// <summary>
	/// When premium is true, every build and trade timer is set to 0:02 instead of 1:59.
	/// </summary>
	public bool premium;

	/// <summary>
	/// audioSources is filled only while the speed methods retune pitch, and is cleared to null
	/// straight afterwards.
	/// </summary>
	private AudioSource[] audioSources;


	/// <summary>
	/// Initialises the ad service only when the device reports connectivity and the service isn't
	/// initialised yet, and hides the build canvas, every job slider and the award button. It then
	/// takes the string table from locale and reads the premium flag from the Progress table: only
	/// a second column equal to "1" sets premium.
	/// </summary>
	void Start(){
		if (InternetStatus() == true && Advertisement.isInitialized == false) {
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		}
		build.enabled = false;
		slider1.SetActive (false);
		slider2.SetActive (false);
		slider3.SetActive (false);
		slider4.SetActive (false);
		slider5.SetActive (false);
		slider6.SetActive (false);
		slider7.SetActive (false);
		slider8.SetActive (false);
		slider9.SetActive (false);
		slider10.SetActive (false);
		slider11.SetActive (false);
		slider12.SetActive (false);
		changeslider.SetActive (false);
		gunsslider.SetActive (false);
		awardbutton.SetActive (false);

		// langdata indices used below (7 to 10, 40, 87, 117, 120, 121, 128) index into this table,
		// so it must be at least 129 entries long.
		langdata = null;
		langdata = locale.langdata;
		if (this.gameObject.GetComponent<SQL> ().Query ("SELECT * from Progress WHERE Name='Premium'", 2) [1] == "1") {
            premium = true;
		} else {
            premium = false;
		}
	}

	/// <summary>
	/// Escape opens the pause menu on every press, even when the pause menu is already open.
	/// </summary>
	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape) == true) {
			PauseMenuEnter();
		}
		// While the build canvas is open, every frame re-derives each button's enabled state from
		// the current counter text and the remaining DaysTimer actions. With zero actions, every
		// build button is disabled regardless of stock.
		if (build.enabled == true) {
			if (this.gameObject.GetComponent<DaysTimer> ().actions > 0) {
					// Each threshold pair matches what the Build*Button of the same number
					// deducts. For example, wood 12 and metal 4 enable build1b, and wood 11 leaves
					// it disabled. int.Parse throws if a counter holds non-integer text.
					if (int.Parse(woodcount.text) >= 12 && int.Parse(metalcount.text) >= 4)
					{
						build1b.enabled = true;
					} else {
						build1b.enabled = false;
					}   
					if (int.Parse(woodcount.text) >= 6 && int.Parse(metalcount.text) >= 14)
					{
						build2b.enabled = true;
					} else {
						build2b.enabled = false;
					}  
					if (int.Parse(foodcount.text) >= 2 && int.Parse(metalcount.text) >= 4)
					{
						build3b.enabled = true;
					} else {
						build3b.enabled = false;
					}    
					if (int.Parse(woodcount.text) >= 2 && int.Parse(metalcount.text) >= 3)
					{
						build4b.enabled = true;
					} else {
						build4b.enabled = false;
					}    
					if (int.Parse(woodcount.text) >= 36 && int.Parse(metalcount.text) >= 4)
					{
						build5b.enabled = true;
					} else {
						build5b.enabled = false;
					}    
					// Build 6 is the only button gated on stone, and build 3 the only one gated on
					// food.
					if (int.Parse(stonecount.text) >= 36 && int.Parse(metalcount.text) >= 4)
					{
						build6b.enabled = true;
					} else {
						build6b.enabled = false;
					}   
					if (int.Parse(metalcount.text) >= 36 && int.Parse(woodcount.text) >= 4)
					{
						build7b.enabled = true;
					} else {
				    	build7b.enabled = false;
					}     
					if (int.Parse(metalcount.text) >= 12 && int.Parse(woodcount.text) >= 3)
					{
						build8b.enabled = true;
					} else {
						build8b.enabled = false;
					}    
					if (int.Parse(metalcount.text) >= 24 && int.Parse(woodcount.text) >= 6)
					{
						build9b.enabled = true;
					} else {
						build9b.enabled = false;
					}     
					if (int.Parse(metalcount.text) >= 48 && int.Parse(woodcount.text) >= 8)
					{
						build10b.enabled = true;
					} else {
						build10b.enabled = false;
					}  
					if (int.Parse(metalcount.text) >= 25 && int.Parse(woodcount.text) >= 6)
					{
						build11b.enabled = true;
					} else {
						build11b.enabled = false;
					}  
					if (int.Parse(metalcount.text) >= 50 && int.Parse(woodcount.text) >= 10)
					{
						build12b.enabled = true;
					} else {
						build12b.enabled = false;
					}  
			} else {
				build1b.enabled = false;
				build2b.enabled = false;
				build3b.enabled = false;
				build4b.enabled = false;
				build5b.enabled = false;
				build6b.enabled = false;
				build7b.enabled = false;
				build8b.enabled = false;
				build9b.enabled = false;
				build10b.enabled = false;
				build11b.enabled = false;
				build12b.enabled = false;
			}
		}
	}

	/// <summary>
	/// Closes the other job canvases first so that only the build menu is visible, then has
	/// BuildMenu recount before the player sees it.
	/// </summary>
	public void BuildOpen() {
		click.Play();
		if (survs.enabled == true) {
			survs.enabled = false;
		}
		if (change.enabled == true) {
			change.enabled = false;
		}
		if (guns.enabled == true) {
			guns.enabled = false;
		}
		if (raidcanv.enabled == true) {
			raidcanv.enabled = false;
		}
		build.enabled = true;
		buildmenu.BuildCount ();
	}
	public void BuildClose() {
		click.Play();
		build.enabled = false;
	}
	/// <summary>
	/// Same exclusive-open pattern as BuildOpen, and DefaultRaid resets the raid menu each time it
	/// opens.
	/// </summary>
	public void RaidOpen() {
		click.Play();
		if (survs.enabled == true) {
			survs.enabled = false;
		}
		if (change.enabled == true) {
			change.enabled = false;
		}
		if (guns.enabled == true) {
			guns.enabled = false;
		}
		if (build.enabled == true) {
			build.enabled = false;
		}
		raidcanv.enabled = true;
		raidmenu.DefaultRaid ();
	}
	public void RaidClose() {
		click.Play();
		raidcanv.enabled = false;
	}
	/// <summary>
	/// Moves the scroll view's vertical normalized position, which runs from 0 to 1, so one step of
	/// 0.198 is about a fifth of the range. ScrollRight steps the other way.
	/// </summary>
	public void ScrollLeft()
	{
		click.Play();
		scroll.verticalNormalizedPosition += 0.198f;
	}
	
	public void ScrollRight()
	{
		click.Play();
		scroll.verticalNormalizedPosition -= 0.198f;
	}

	/// <summary>
	/// Build jobs 1 to 12 share this sequence: deduct the cost from the counter text, set the
	/// slider's Timer duration, name the building, start the timer, show the slider, then spend one
	/// action and persist it with WriteActions. The method doesn't re-check stock or actions; it
	/// depends on Update having disabled the button when either falls short.
	/// </summary>
	public void Build1Button() {
		click.Play();
		woodcount.text = (int.Parse(woodcount.text) - 12).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 4).ToString();
		if (premium == true) {
			// Premium runs the job for 0 minutes 2 seconds; otherwise it runs for 1 minute 59
			// seconds.
			slider1.GetComponent<Timer> ().minutesTimer = 0;
			slider1.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider1.GetComponent<Timer> ().minutesTimer = 1;
			slider1.GetComponent<Timer> ().secondsTimer = 59;
		}
		// The building string is handed to Timer, presumably to resolve when the countdown
		// finishes, so it has to stay in step with whatever Timer expects.
		slider1.GetComponent<Timer> ().building = "SingleBed";
		slider1.GetComponent<Timer> ().run = true;
		slider1.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	public void Build2Button() {
		click.Play();
		// Starts the CraftingTools job only when the Buildings record for CraftingTools doesn't
		// read "1". When it does, no resources or actions are spent and the player is shown
		// langdata[128].
		string craftState = this.gameObject.GetComponent<SQL> ().Request ("Buildings", "CraftingTools");
		if (craftState != "1") {
			woodcount.text = (int.Parse(woodcount.text) - 6).ToString();
			metalcount.text = (int.Parse(metalcount.text) - 14).ToString();
			if (premium == true) {
				slider2.GetComponent<Timer> ().minutesTimer = 0;
				slider2.GetComponent<Timer> ().secondsTimer = 2;
			} else {
				slider2.GetComponent<Timer> ().minutesTimer = 1;
				slider2.GetComponent<Timer> ().secondsTimer = 59;
			}
			slider2.GetComponent<Timer> ().building = "CraftingTools";
			slider2.GetComponent<Timer> ().run = true;
			slider2.SetActive (true);
			this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
			this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
		} else {
			WarningOpen(langdata[128]);
		}
	}

	/// <summary>
	/// Same build sequence, but food and metal are spent and the job is AnimalTrap.
	/// </summary>
	public void Build3Button() {
		click.Play();
		foodcount.text = (int.Parse(foodcount.text) - 2).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 4).ToString();
		if (premium == true) {
			slider3.GetComponent<Timer> ().minutesTimer = 0;
			slider3.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider3.GetComponent<Timer> ().minutesTimer = 1;
			slider3.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider3.GetComponent<Timer> ().building = "AnimalTrap";
		slider3.GetComponent<Timer> ().run = true;
		slider3.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	public void Build4Button() {
		click.Play();
		woodcount.text = (int.Parse(woodcount.text) - 2).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 3).ToString();
		if (premium == true) {
			slider4.GetComponent<Timer> ().minutesTimer = 0;
			slider4.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider4.GetComponent<Timer> ().minutesTimer = 1;
			slider4.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider4.GetComponent<Timer> ().building = "WaterFilter";
		slider4.GetComponent<Timer> ().run = true;
		slider4.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	public void Build5Button() {
		click.Play();
		woodcount.text = (int.Parse(woodcount.text) - 36).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 4).ToString();
		if (premium == true) {
			slider5.GetComponent<Timer> ().minutesTimer = 0;
			slider5.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider5.GetComponent<Timer> ().minutesTimer = 1;
			slider5.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider5.GetComponent<Timer> ().building = "WoodenBlocks";
		slider5.GetComponent<Timer> ().run = true;
		slider5.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	/// <summary>
	/// Spends stone and metal rather than wood, matching the build6b gate in Update.
	/// </summary>
	public void Build6Button() {
		click.Play();
		stonecount.text = (int.Parse(stonecount.text) - 36).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 4).ToString();
		if (premium == true) {
			slider6.GetComponent<Timer> ().minutesTimer = 0;
			slider6.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider6.GetComponent<Timer> ().minutesTimer = 1;
			slider6.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider6.GetComponent<Timer> ().building = "StoneBlocks";
		slider6.GetComponent<Timer> ().run = true;
		slider6.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	public void Build7Button() {
		click.Play();
		woodcount.text = (int.Parse(woodcount.text) - 4).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 36).ToString();
		if (premium == true) {
			slider7.GetComponent<Timer> ().minutesTimer = 0;
			slider7.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider7.GetComponent<Timer> ().minutesTimer = 1;
			slider7.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider7.GetComponent<Timer> ().building = "MetalBlocks";
		slider7.GetComponent<Timer> ().run = true;
		slider7.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	public void Build8Button() {
		click.Play();
		woodcount.text = (int.Parse(woodcount.text) - 3).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 12).ToString();
		if (premium == true) {
			slider8.GetComponent<Timer> ().minutesTimer = 0;
			slider8.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider8.GetComponent<Timer> ().minutesTimer = 1;
			slider8.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider8.GetComponent<Timer> ().building = "SmallPins";
		slider8.GetComponent<Timer> ().run = true;
		slider8.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	public void Build9Button() {
		click.Play();
		woodcount.text = (int.Parse(woodcount.text) - 6).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 24).ToString();
		if (premium == true) {
			slider9.GetComponent<Timer> ().minutesTimer = 0;
			slider9.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider9.GetComponent<Timer> ().minutesTimer = 1;
			slider9.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider9.GetComponent<Timer> ().building = "BigPins";
		slider9.GetComponent<Timer> ().run = true;
		slider9.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	public void Build10Button() {
		click.Play();
		woodcount.text = (int.Parse(woodcount.text) - 8).ToString();
		metalcount.text = (int.Parse(metalcount.text) - 48).ToString();
		if (premium == true) {
			slider10.GetComponent<Timer> ().minutesTimer = 0;
			slider10.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider10.GetComponent<Timer> ().minutesTimer = 1;
			slider10.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider10.GetComponent<Timer> ().building = "CircularSaw";
		slider10.GetComponent<Timer> ().run = true;
		slider10.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}
	/// <summary>
	/// The opposite test from Build2Button: this job starts only when the CraftingTools record
	/// isn't "0". When it is, langdata[121] is shown and nothing is spent.
	/// </summary>
	public void Build11Button() {
		click.Play();
		string craftState = this.gameObject.GetComponent<SQL> ().Request ("Buildings", "CraftingTools");
		if (craftState != "0") {
		woodcount.text = (int.Parse (woodcount.text) - 6).ToString ();
		metalcount.text = (int.Parse (metalcount.text) - 25).ToString ();
		if (premium == true) {
			slider11.GetComponent<Timer> ().minutesTimer = 0;
			slider11.GetComponent<Timer> ().secondsTimer = 2;
		} else {
			slider11.GetComponent<Timer> ().minutesTimer = 1;
			slider11.GetComponent<Timer> ().secondsTimer = 59;
		}
		slider11.GetComponent<Timer> ().building = "Bullets50";
		slider11.GetComponent<Timer> ().run = true;
		slider11.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
		} else {
			WarningOpen(langdata[121]);
		}
	}
	/// <summary>
	/// Same CraftingTools condition and warning as Build11Button, with a larger cost for the
	/// Bullets100 job.
	/// </summary>
	public void Build12Button() {
		click.Play();
		string craftState = this.gameObject.GetComponent<SQL> ().Request ("Buildings", "CraftingTools");
		if (craftState != "0") {
			woodcount.text = (int.Parse (woodcount.text) - 10).ToString ();
			metalcount.text = (int.Parse (metalcount.text) - 50).ToString ();
			if (premium == true) {
				slider12.GetComponent<Timer> ().minutesTimer = 0;
				slider12.GetComponent<Timer> ().secondsTimer = 2;
			} else {
				slider12.GetComponent<Timer> ().minutesTimer = 1;
				slider12.GetComponent<Timer> ().secondsTimer = 59;
			}
			slider12.GetComponent<Timer> ().building = "Bullets100";
			slider12.GetComponent<Timer> ().run = true;
			slider12.SetActive (true);
			this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
			this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
		} else {
			WarningOpen(langdata[121]);
        }
	}

	/// <summary>
	/// Freezes game time with timeScale 0 and re-reads both audio settings from the database, which
	/// refreshes the mcheck and scheck caches and sets each label to langdata[9] for "1" or
	/// langdata[10] otherwise. The top panel is hidden while the pause canvas is shown.
	/// </summary>
	public void PauseMenuEnter() {
		click.Play();
		Time.timeScale = 0;
		if (this.gameObject.GetComponent<SQL>().Request("Settings", "Music") == "1") {
			mcheck = true;
			musictext.text = (langdata[8] + ": " + langdata[9]);
		} else {
			mcheck = false;
			musictext.text = (langdata[8] + ": " + langdata[10]);
		}
		if (this.gameObject.GetComponent<SQL>().Request("Settings", "Sounds") == "1") {
			scheck = true;
			soundtext.text = (langdata[7] + ": " + langdata[9]);
		} else {
			scheck = false;
			soundtext.text = (langdata[7] + ": " + langdata[10]);
		}

		toppanel.enabled = false;
		pause.enabled = true;
	}

	/// <summary>
	/// Restores timeScale to 1 rather than to the value it had before pausing, so a 2x or 4x speed
	/// chosen in ChangeSpeed is dropped while the speed button's sprite still shows it.
	/// </summary>
	public void PauseMenuExit () {
		click.Play();
		Time.timeScale = 1;
		pause.enabled = false;
		toppanel.enabled = true;
    }

	public void Quit () {
		click.Play();
		quitcanv.enabled = true;
	}

	public void QuitYes () {
		click.Play();
		Application.Quit();
	}

	public void QuitNo() {
		click.Play();
		quitcanv.enabled = false;
	}

	/// <summary>
	/// Time.timeScale is global and survives a scene load, so it is reset here; otherwise scene 6
	/// would start frozen if opened from the pause menu.
	/// </summary>
	public void MainMenu () {
		click.Play();
		Time.timeScale = 1;
		SceneManager.LoadScene(6);
    }

	/// <summary>
	/// Writes the flipped Music setting to the database before changing playback. Turning music on
	/// also sets the AudioListener to the cached sound setting, so music stays inaudible while
	/// sounds are off.
	/// </summary>
	public void MusicSwitch () {
        click.Play();
		if (mcheck == true) {
			this.gameObject.GetComponent<SQL>().UpdateDB("Settings", "Music", "0");
			this.gameObject.GetComponent<AudioSource>().Stop();
			musictext.text = (langdata[8] + ": " + langdata[10]);
		mcheck = !mcheck;
		} else {
			this.gameObject.GetComponent<SQL>().UpdateDB("Settings", "Music", "1");
			this.gameObject.GetComponent<AudioListener>().enabled = scheck;
			this.gameObject.GetComponent<AudioSource>().Play();
			musictext.text = (langdata[8] + ": " + langdata[9]);
			mcheck = !mcheck;
        }
    }

	/// <summary>
	/// Sounds are switched by enabling or disabling the AudioListener on this object. That mutes
	/// everything routed through that listener, including music, not only effects.
	/// </summary>
	public void SoundSwitch () {
        click.Play();
		if (scheck == true) {
			this.gameObject.GetComponent<SQL>().UpdateDB("Settings", "Sounds", "0");
			this.gameObject.GetComponent<AudioListener>().enabled = false;
			soundtext.text = (langdata[7] + ": " + langdata[10]);
			scheck = !scheck;
		} else {
			this.gameObject.GetComponent<SQL>().UpdateDB("Settings", "Sounds", "1");
			this.gameObject.GetComponent<AudioListener>().enabled = true;
			soundtext.text = (langdata[7] + ": " + langdata[9]);
			scheck = !scheck;
		}
    }

	/// <summary>
	/// Expects headID to be set beforehand; the canvas is shown even if no sprite exists at that
	/// path, in which case Resources.Load returns null.
	/// </summary>
	public void NewSurvLoad() {
		newsurvhead.sprite = Resources.Load<Sprite> ("Characters/People/" + headID.ToString() + "/Head");
		newsurv.enabled = true;
	}
	public void NewSurvOK() {
        click.Play();
        newsurv.enabled = false;
	}

	/// <summary>
	/// Rebuilds the people list from scratch each time: it sizes the content, destroys the tiles
	/// left from the previous opening, adds the player tile, then adds one tile per People row in a
	/// two-column grid.
	/// </summary>
	public void SurvsOpen() {
		click.Play();
		if (build.enabled == true) {
			build.enabled = false;
		}
		if (change.enabled == true) {
			change.enabled = false;
		}
		if (guns.enabled == true) {
			guns.enabled = false;
		}
		if (raidcanv.enabled == true) {
			raidcanv.enabled = false;
		}
		survs.enabled = true;
		// COUNT(*) comes back as a string in element 0, and the +1 counts the player tile.
		rowscount = int.Parse(this.gameObject.GetComponent<SQL> ().Query ("SELECT COUNT(*) FROM People", 1) [0]) + 1;
		// Above four tiles, the content grows by 223 units per extra row of two. For example,
		// rowscount 6 gives 446 + (3 - 2) * 223 = 669, and rowscount 7 rounds up to 4 rows, giving
		// 892. The content's bottom edge is set to the negative of that.
		if (rowscount > 4) {
			if (rowscount % 2 == 0) {
				survcontent.offsetMin = new Vector2 (0, (446 + ((rowscount / 2) - 2) * 223) * (-1));
			} else {
				survcontent.offsetMin = new Vector2 (0, (446 + (((rowscount + 1) / 2) - 2) * 223) * (-1));
			}
		}

		survcontent.offsetMax = new Vector2 (0, 0);
		// Destroy takes effect at the end of the frame, so the old tiles still exist while the new
		// ones are created below; the two sets are told apart only by timing.
		survtiles = GameObject.FindGameObjectsWithTag ("Survtile");
		for (var i = 0 ; i< survtiles.Length ; i++)
		{
			Destroy(survtiles[i]);
		}

		string[] tempList = null;
		// Player columns used: 0 name, 1 head folder, 4 gun, 5 gun level. The player's tile is
		// fixed at (15, 40) and rotated 270 degrees about Z.
		tempList = this.gameObject.GetComponent<SQL> ().Query ("SELECT * from Player", 6);
		tempsurvtile = Instantiate (survtile, survtile.transform.position, survtile.transform.rotation);
		tempsurvtile.GetComponent<SurvsMenu> ().survname.text = tempList [0];
		tempsurvtile.GetComponent<SurvsMenu> ().gun.text = tempList [4];
		tempsurvtile.GetComponent<SurvsMenu> ().gunlvl.text = (langdata[40] + " " + tempList [5]);
		tempsurvtile.GetComponent<SurvsMenu> ().btext.text = langdata[87];
		tempsurvtile.GetComponent<SurvsMenu> ().headicon.sprite = Resources.Load<Sprite> (("Characters/People/" + tempList [1]) + "/Head");
		tempsurvtile.transform.SetParent (survcontent);
		tempsurvtile.transform.localScale = new Vector3 (1f, 1f, 1f);
		tempsurvtile.transform.localRotation = Quaternion.Euler(0f, 0f, 270f);
		tempsurvtile.transform.localPosition = new Vector3 (15f, 40f, 0f);

		string[] names = null;
		// MassQuery is asked for up to 50 names, and null entries are skipped. Positions come from
		// the loop index, so a skipped entry still uses up a grid slot.
		names = this.gameObject.GetComponent<SQL> ().MassQuery ("SELECT Name from People", 50);


		for (int i = 0; i < names.Length; i++) {
			if (names [i] != null) {
				tempList = null;
				// Single quotes in the name are doubled for the SQL literal. Columns used: 0 name,
				// 1 gun, 2 gun level, 3 head folder.
				tempList = this.gameObject.GetComponent<SQL> ().Query ("SELECT * from People WHERE Name='" + names [i].Replace ("'", "''") + "'", 4);
				tempsurvtile = Instantiate (survtile, survtile.transform.position, survtile.transform.rotation);
				tempsurvtile.GetComponent<SurvsMenu> ().survname.text = tempList [0];
				tempsurvtile.GetComponent<SurvsMenu> ().gun.text = tempList [1];
				tempsurvtile.GetComponent<SurvsMenu> ().gunlvl.text = (langdata[40] + " " + tempList [2]);
				tempsurvtile.GetComponent<SurvsMenu>().btext.text = langdata[87];
				tempsurvtile.GetComponent<SurvsMenu> ().headicon.sprite = Resources.Load<Sprite> (("Characters/People/" + tempList [3]) + "/Head");
				tempsurvtile.transform.SetParent (survcontent);
				tempsurvtile.transform.localScale = new Vector3 (1f, 1f, 1f);
				// Index 0 sits left of the player on the first row. After that, odd indices go
				// right and even indices go left, and each pair moves 226 units down: i=1 and i=2
				// both land at y=-186, and i=3 and i=4 at y=-412.
				if (i == 0) {
					xpos = -108;
					ypos = 40;
				} else {
					if (i % 2 == 0) {
						xpos = -108;
					} else {
						xpos = 15;
					}
					if (i % 2 == 0) {
						ypos = ((i / 2) * (-226)) + 40;
					} else {
						ypos = (((i + 1) / 2) * (-226))+ 40;
					}
				}
				tempsurvtile.transform.localPosition = new Vector3 (xpos, ypos, 0f);
			}
		}
	}

	/// <summary>
	/// Resetting offsetMin matters because SurvsOpen only sets it when there are more than four
	/// tiles; without the reset, a shorter list would keep the old height.
	/// </summary>
	public void SurvsClose() {
		click.Play();
		survs.enabled = false;
		survtiles = GameObject.FindGameObjectsWithTag ("Survtile");
		for (var i = 0 ; i< survtiles.Length ; i++)
		{
			Destroy(survtiles[i]);
		}
		survcontent.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
	}

	public void ChangeOpen() {
		click.Play();
		if (build.enabled == true) {
			build.enabled = false;
		}
		if (survs.enabled == true) {
			survs.enabled = false;
		}
		if (guns.enabled == true){
			guns.enabled = false;
		}
		if (raidcanv.enabled == true) {
			raidcanv.enabled = false;
		}
		change.enabled = true;
		change.GetComponent<ChangeMenu> ().ClearLists ();
	}

	public void ChangeClose() {
		click.Play();
		change.enabled = false;
	}

	/// <summary>
	/// Spends the offered side of a trade, then starts a ChangeTimer that will deliver resname and
	/// rescount. A name outside the seven resource names is treated as a gun, and ourrescount is
	/// then its level rather than a quantity.
	/// </summary>
	public void MakeChangeButton(string ourresname, int ourrescount, string resname, int rescount) {
		click.Play();
		switch (ourresname) {
		case "Food":
			foodcount.text = (int.Parse (foodcount.text) - ourrescount).ToString ();
			break;
		case "Water":
			watercount.text = (int.Parse (watercount.text) - ourrescount).ToString ();
			break;
		case "Wood":
			woodcount.text = (int.Parse (woodcount.text) - ourrescount).ToString ();
			break;
		case "Stone":
			stonecount.text = (int.Parse (stonecount.text) - ourrescount).ToString ();
			break;
		case "Metal":
			metalcount.text = (int.Parse (metalcount.text) - ourrescount).ToString ();
			break;
		case "Medicine":
			medcount.text = (int.Parse (medcount.text) - ourrescount).ToString ();
			break;
		case "Bullets":
			bulletscount.text = (int.Parse (bulletscount.text) - ourrescount).ToString ();
			break;
		default:
			// Deletes exactly one unowned gun (Owner '0') with that name and level; LIMIT 1 keeps
			// duplicates from all going at once. If no row matches, nothing is deleted but the
			// trade still starts.
			this.gameObject.GetComponent<SQL> ().NonQuery ("DELETE FROM Guns WHERE rowid in (SELECT rowid FROM Guns WHERE Gun = '" + (ourresname ?? string.Empty).Replace ("'", "''") + "' AND Lvl='" + ourrescount.ToString () + "' AND Owner='0' ORDER by Gun ASC LIMIT 1)");
			break;
		}
		if (premium == true) {
			changeslider.GetComponent<ChangeTimer> ().minutesTimer = 0;
			changeslider.GetComponent<ChangeTimer> ().secondsTimer = 2;
		} else {
			changeslider.GetComponent<ChangeTimer> ().minutesTimer = 1;
			changeslider.GetComponent<ChangeTimer> ().secondsTimer = 59;
		}
		changeslider.GetComponent<ChangeTimer> ().resname = resname;
		changeslider.GetComponent<ChangeTimer> ().rescount = rescount;
		// StartTimer is called before run is set and before the slider is activated, which is the
		// order ChangeTimer receives its setup in.
		changeslider.GetComponent<ChangeTimer> ().StartTimer ();
		changeslider.GetComponent<ChangeTimer> ().run = true;
		changeslider.SetActive (true);
		this.gameObject.GetComponent<DaysTimer> ().actions -= 1;
		this.gameObject.GetComponent<DaysTimer> ().WriteActions ();
	}

	/// <summary>
	/// Same exclusive-open pattern, and GunsMenu reloads its list on every opening.
	/// </summary>
	public void GunsOpen() {
		click.Play();
		if (build.enabled == true) {
			build.enabled = false;
		}
		if (survs.enabled == true) {
			survs.enabled = false;
		}
		if (change.enabled == true){
			change.enabled = false;
		}
		if (raidcanv.enabled == true) {
			raidcanv.enabled = false;
		}
		guns.enabled = true;
		guns.GetComponent<GunsMenu> ().LoadGuns ();
	}

	public void GunsClose() {
		click.Play();
		guns.enabled = false;
	}

	/// <summary>
	/// Plays no click, because it is also opened from code paths that have already clicked.
	/// </summary>
	public void WarningOpen(string message) {
		warningcanv.enabled = true;
		warningtext.text = message;
	}

	public void WarningClose() {
		click.Play();
		warningcanv.enabled = false;
	}

	/// <summary>
	/// Returns true when a video was shown and also when the device is online, whether or not
	/// initialisation is still pending. It returns false only when offline with no video ready.
	/// </summary>
	public bool Ads() {
		if (Advertisement.IsReady ("video")) {
			Advertisement.Show("video");
			return true;
		} else if (InternetStatus () == true && Advertisement.isInitialized == false) {
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
			return true;
		} else if (InternetStatus () == true && Advertisement.isInitialized == true) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike Ads, this returns true only when the rewarded video is actually shown. The reward
	/// itself arrives later through AwardResult, not through this return value.
	/// </summary>
	public bool VideoAds() {
		ShowOptions options = new ShowOptions ();
		options.resultCallback = AwardResult;
		if (Advertisement.IsReady ("rewardedVideo")) {
			Advertisement.Show ("rewardedVideo", options);
			return true;
		} else if (InternetStatus () == true && Advertisement.isInitialized == false) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
			return false;
		} else if (InternetStatus () == true && Advertisement.isInitialized == true) {
			return false;
		}
		return false;
	}

	/// <summary>
	/// Only a finished video pays out; skipped or failed results do nothing. Integer Random.Range
	/// excludes its upper bound, so at gamelvl 2 bullets fall in 10 to 99, medicine in 0 to 3, food
	/// and water in 0 to 5, and wood, stone and metal in 0 to 11.
	/// </summary>
	void AwardResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			// The fields are zeroed before each roll so the amounts never add up across rewards.
			abullets = 0;
			ameds = 0;
			afood = 0;
			awater = 0;
			awood = 0;
			astone = 0;
			ametal = 0;
			gamelvl = GameObject.Find ("Main Camera").GetComponent<DaysTimer> ().gamelvl;
			abullets = abullets + UnityEngine.Random.Range (10, 50 * gamelvl);
			ameds = ameds + UnityEngine.Random.Range (0, 2 * gamelvl);
			afood = afood + UnityEngine.Random.Range (0, 3 * gamelvl);
			awater = awater + UnityEngine.Random.Range (0, 3 * gamelvl);
			awood = awood + UnityEngine.Random.Range (0, 6 * gamelvl);
			astone = astone + UnityEngine.Random.Range (0, 6 * gamelvl);
			ametal = ametal + UnityEngine.Random.Range (0, 6 * gamelvl);
			bulletscount.text = (int.Parse (bulletscount.text) + abullets).ToString ();
			medcount.text = (int.Parse (medcount.text) + ameds).ToString ();
			foodcount.text = (int.Parse (foodcount.text) + afood).ToString ();
			watercount.text = (int.Parse (watercount.text) + awater).ToString ();
			woodcount.text = (int.Parse (woodcount.text) + awood).ToString ();
			stonecount.text = (int.Parse (stonecount.text) + astone).ToString ();
			metalcount.text = (int.Parse (metalcount.text) + ametal).ToString ();
			// Persists the new stock immediately so the reward isn't lost if the game exits before
			// a later save. The award button is then hidden, limiting this view to one reward.
			this.gameObject.GetComponent<DataLoad> ().WriteRes ();
			atitletext.text = (langdata[117]);
			aclosetext.text = (langdata[120]);
			abulletstext.text = (abullets.ToString ());
			afoodtext.text = (afood.ToString ());
			awatertext.text = (awater.ToString ());
			awoodtext.text = (awood.ToString ());
			astonetext.text = (astone.ToString ());
			ametaltext.text = (ametal.ToString ());
			amedstext.text = (ameds.ToString ());
			awardyescanv.enabled = true;
			awardbutton.SetActive (false);
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}

	/// <summary>
	/// Checks reachability only, not whether the ad service actually answers.
	/// </summary>
	public static bool InternetStatus() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return false; 
		} else {
			return true; 
		}
	}

	/// <summary>
	/// This prompt is chosen from locale.lang directly, with Russian for "RU" and English for any
	/// other language, instead of coming from langdata.
	/// </summary>
	public void AwardWarning() {
		click.Play();
		if (locale.lang == "RU") {
			awardwtext.text ="Вы хотите посмотреть рекламу и получить награду?";
		} else {
			awardwtext.text ="Would you like to watch a promo video and get a reward?";
		}
		awardwcanv.enabled = true;
	}
	public void AwardNo() {
		click.Play();
		awardwcanv.enabled = false;
	}
	/// <summary>
	/// The refusal message appears only when VideoAds reports that nothing was shown; a shown video
	/// reports back later through AwardResult.
	/// </summary>
	public void AwardYes() {
		click.Play();
		awardwcanv.enabled = false;
		if (VideoAds () == false) {
			if (locale.lang == "RU") {
				WarningOpen ("Для вас сейчас нет рекламы, попробуйте позже");
			} else {
				WarningOpen ("No promo videos for you, try later");
			}
		}
	}
	public void AwardClose() {
		click.Play();
		awardyescanv.enabled = false;
	}
	/// <summary>
	/// Cycles game speed 1, 2, 4, 1 and matches every active AudioSource's pitch to the new scale.
	/// The value is cast to int, so any other timeScale, such as 0 while paused, matches no case
	/// and does nothing.
	/// </summary>
	public void ChangeSpeed() {
		switch ((int)Time.timeScale) {
		case 1:
			click.Play ();
			Time.timeScale = 2;
			speedbutton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("x2button");
			// Audio sources created after this loop keep their own pitch, because the pitch is
			// only applied to the sources that exist at this moment.
			audioSources = UnityEngine.Object.FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			foreach (AudioSource audioS in audioSources) {
				audioS.pitch = Time.timeScale;
			}
			audioSources = null;
			break;
		case 2:
			click.Play();
		Time.timeScale = 4;
		speedbutton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("x4button");
		audioSources = UnityEngine.Object.FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			foreach (AudioSource audioS in audioSources) {
				audioS.pitch = Time.timeScale;
			}
			audioSources = null;
			break;
		case 4:
			click.Play ();
			Time.timeScale = 1;
			speedbutton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("x1button");
			audioSources = UnityEngine.Object.FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
			foreach (AudioSource audioS in audioSources) {
				audioS.pitch = Time.timeScale;
			}
			audioSources = null;
			break;
		}

	}
	/// <summary>
	/// Forces normal speed, resets the button sprite and pitch, and also hides the speed button,
	/// which none of the other methods here show again.
	/// </summary>
	public void DefaultSpeed() {
		Time.timeScale = 1;
		speedbutton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("x1button");
		speedbutton.SetActive (false);
		audioSources = UnityEngine.Object.FindObjectsOfType (typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource audioS in audioSources) {
			audioS.pitch = Time.timeScale;
		}
		audioSources = null;
	}
}
