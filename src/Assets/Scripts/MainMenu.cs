/*
 * Drives the main menu scene. On start it signs in to Google Play Games and reads saved progress
 * through the shared sql component to show a level number and a progress bar based on total kills.
 * Each public method is a UI handler: most play the click sound and switch which Canvas is
 * enabled, hiding main while a panel is open and restoring it when the panel closes. Settings
 * handlers keep paired toggles in step and save each choice with UpdateDB. ResetYes rewrites the
 * game tables to starting values. Update animates two decorative zombie heads that wait a random
 * time, walk between two x positions and play a random voice clip.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour 
{

/// <summary>
/// Panels are shown and hidden by enabling their Canvas component rather than their GameObject.
/// </summary>
public Canvas main,quit,settings,leaders,resetask,resetok,help,billingcanv,
warningcanv,feedcanv,levelhelpcanv,b1ggercanv;

public Image zombie1,zombie2,progress;

public Toggle sOn, sOff, mOn, mOff, forestOn, epicOn, skaOn;

public SQL sql;

public AudioSource z1voice,z2voice,tracks,click;

public Button forestb,epicb,skab;

public Text warningtext,levelcount;

/// <summary>
/// z1time and z2time hold the Time.time after which each zombie starts its next walk. curlevel is
/// the base-2 logarithm of total kills.
/// </summary>
private float z1time,z2time,curlevel;

/// <summary>
/// True while a zombie is partway through a walk. This keeps it moving after its timer is pushed
/// forward, and it limits the voice clip to the walk's first frame.
/// </summary>
private bool z1move,z2move;

/// <summary>
/// The end a zombie walks toward next: "right" targets local x -120 and "left" targets x -50.
/// </summary>
private string z1status,z2status;

 void Start () 
 {
 	Screen.sleepTimeout = SleepTimeout.NeverSleep;
 	Application.targetFrameRate = 30;
 	quit.enabled = false;
 	settings.enabled = false;
 	// Random.Range with int arguments excludes the maximum, so heads come from folders 1 to 50.
 	zombie1.sprite = Resources.Load<Sprite> ("Characters/Zombie/"+UnityEngine.Random.Range (1,51) +"/Head");
 	zombie2.sprite = Resources.Load<Sprite> ("Characters/Zombie/"+UnityEngine.Random.Range (1,51) +"/Head");
 	// The first walks begin about three and five seconds after the scene loads.
 	z1time = 3.0f;
 	z2time = 5.0f;
 	z1status = "right";
 	z2status = "left";

 	// Builds a default client configuration. The sign-in callback ignores its result, so nothing
 	// in this class waits for sign-in or reacts to it.
 	PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.
               Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => { });

        // The feedback prompt opens only when Highscore is "1" and Feedback is still "0".
        // FeedbackNever and FeedbackYes set Feedback to "1", so after either of them the prompt
        // stops appearing.
        if(sql.Query ("SELECT * from Progress WHERE Name='Highscore'", 2)[1] == "1" &
           (sql.Query ("SELECT * from Progress WHERE Name='Feedback'", 2)[1] == "0")) {
        	FeedbackShow();
        }

    // Level display from the base-2 log of total kills. With 300 kills, log2 is about 8.23, so the
    // level shows 3 (8 - 5) and the bar fills 0.23. With 64 kills, log2 is 6, so the level shows 1
    // and the bar fills 6/7. At 128 kills the value is exactly 7, which takes the else branch with
    // a full bar. Any count above that moves to level 2.
    curlevel = Mathf.Log(int.Parse (sql.Query ("SELECT * FROM Progress WHERE Name='Totalkilled'", 2)[1]),2);
    if(curlevel > 7) {
    	levelcount.text = (Mathf.FloorToInt(curlevel) - 5).ToString();
    	progress.fillAmount = curlevel - Mathf.FloorToInt(curlevel);
    } else {
    	levelcount.text = "1";
    	progress.fillAmount = curlevel/7;
    }

    }


    void Update () 
 {
 		// Escape, which is the Android back key, opens the quit confirmation instead of exiting.
 		if (Input.GetKeyDown(KeyCode.Escape)) 
 		{
 			Quit();
 		}

 		// The walk continues while z1move is set, even though z1time is pushed forward on every
 		// moving frame.
 		if(Time.time > z1time || z1move) {
    		if(z1status == "right") {
    			// Moves toward the end x at 20 units per second. The y target is rerolled every
    			// frame, which makes the head bob as it walks.
    			zombie1.gameObject.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (zombie1.gameObject.GetComponent<RectTransform> ().localPosition, new Vector3 (-120, 109.7F - UnityEngine.Random.Range (0.5f, 9.0f), 0f), Time.deltaTime*20);
    			z1time = Time.time + UnityEngine.Random.Range (3.0f, 15.0f);
    		// The voice plays only on the first frame of a walk, before z1move becomes true.
    		if(!z1move) {
    			z1voice.clip = Resources.Load<AudioClip>("ZombieVoices/zombie"+UnityEngine.Random.Range(1,13));
    			z1voice.Play();
    		}
    			z1move = true;
    		}
    		if(z1status == "left") {
    			zombie1.gameObject.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (zombie1.gameObject.GetComponent<RectTransform> ().localPosition, new Vector3 (-50, 109.7F - UnityEngine.Random.Range (0.5f, 9.0f), 0f), Time.deltaTime*20);
    			z1time = Time.time + UnityEngine.Random.Range (3.0f, 15.0f);
    		if(!z1move) {
    			z1voice.clip = Resources.Load<AudioClip>("ZombieVoices/zombie"+UnityEngine.Random.Range(1,13));
    			z1voice.Play();
    		}
    			z1move = true;
    		}
    		// Exact equality works here because MoveTowards returns the target itself once it is
    		// within the frame's step. On arrival the zombie flips direction, waits a new 3 to 15
    		// seconds and stops moving.
    		if(zombie1.gameObject.GetComponent<RectTransform> ().localPosition.x == -50f) {
    			z1status = "right";
    			zombie1.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler (0, 0, 0);
    			z1time = Time.time + UnityEngine.Random.Range (3.0f, 15.0f);
    			z1move = false;
    		}
			if(zombie1.gameObject.GetComponent<RectTransform> ().localPosition.x == -120f) {
		    	z1status = "left";
		    	// Rotating 180 degrees around y mirrors the head, so it faces its next direction.
		    	zombie1.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler (0, 180, 0);
		    	z1time = Time.time + UnityEngine.Random.Range (3.0f, 15.0f);
		    	z1move = false;
			}
		}

 // The second zombie follows the same logic on a lower row, with y around 57.
 if(Time.time > z2time || z2move) {
    if(z2status == "right") {
    	zombie2.gameObject.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (zombie2.gameObject.GetComponent<RectTransform> ().localPosition, new Vector3 (-120, 57F - UnityEngine.Random.Range (0.5f, 9.0f), 0f), Time.deltaTime*20);
    	z2time = Time.time + UnityEngine.Random.Range (3.0f, 15.0f);
    		if(!z2move) {
    			z2voice.clip = Resources.Load<AudioClip>("ZombieVoices/zombie"+UnityEngine.Random.Range(1,13));
    			z2voice.Play();
    		}
    		z2move = true;
    }
    if(z2status == "left") {
    	zombie2.gameObject.GetComponent<RectTransform> ().localPosition = Vector3.MoveTowards (zombie2.gameObject.GetComponent<RectTransform> ().localPosition, new Vector3 (-50, 57F - UnityEngine.Random.Range (0.5f, 9.0f), 0f), Time.deltaTime*20);
    	z2time = Time.time + UnityEngine.Random.Range (3.0f, 15.0f);
    		if(!z2move) {
    			z2voice.clip = Resources.Load<AudioClip>("ZombieVoices/zombie"+UnityEngine.Random.Range(1,13));
    			z2voice.Play();
    		}
    		z2move = true;
    }

    if(zombie2.gameObject.GetComponent<RectTransform> ().localPosition.x == -50f) {
    	z2status = "right";
    	zombie2.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler (0, 0, 0);
    	z2time = Time.time + UnityEngine.Random.Range (3.0f, 15.0f);
    	z2move = false;
    }
	if(zombie2.gameObject.GetComponent<RectTransform> ().localPosition.x == -120f) {
    	z2status = "left";
    	zombie2.gameObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler (0, 180, 0);
    	z2time = Time.time + UnityEngine.Random.Range (3.0f, 15.0f);
    	z2move = false;
	}
}


}

 public void Quit () 
 {
 	click.Play ();
 	main.enabled = false;
 	quit.enabled = true;
 }

 public void NoButton () 
 {
 	click.Play ();
 	main.enabled = true;
 	quit.enabled = false;
 }

 public void NoSButton () 
 {
 	click.Play ();
 	main.enabled = true;
 	settings.enabled = false;
 }

 public void YesButton () 
 {
 	click.Play ();
 	Application.Quit ();

 }

 public void Play()
 {

 	click.Play ();
 			// Nothing happens unless CheckID passes. A Head value of "0", which ResetYes writes,
 			// sends the player to scene 1; any other value goes to scene 3.
 			if(sql.CheckID()) {
 				if(sql.Request("Player","Head") == "0") {
 					SceneManager.LoadScene(1);
 				} else {
 					SceneManager.LoadScene(3,LoadSceneMode.Single);
 				}
 			}
 }

 public void Settings()
 {
 		click.Play ();
 		if(sql.Request("Settings","Sounds") == "1") {
 			sOn.isOn = true;
 			sOff.isOn = false;
 		} else {
 			sOn.isOn = false;
 			sOff.isOn = true;
 		}
 		if(sql.Request("Settings","Music") == "1") {
 			mOn.isOn = true;
 			mOff.isOn = false;
 		} else {
 			mOn.isOn = false;
 			mOff.isOn = true;
 		}
 		// If the stored Track is not "1", "2" or "3", the three track toggles are left unchanged.
 		switch(sql.Request ("Settings","Track")) {
 			case "1": forestOn.isOn = true; epicOn.isOn = false; skaOn.isOn = false; break;
 			case "2": forestOn.isOn = false; epicOn.isOn = true; skaOn.isOn = false; break;
 			case "3": forestOn.isOn = false; epicOn.isOn = false; skaOn.isOn = true; break;
 		}
 		main.enabled = false;
 	settings.enabled = true;
 }

 public void ForestOn () {
 	click.Play ();
 	// Acts only when this toggle turns on. When a sibling handler switches this toggle off,
 	// nothing is written, so the stored track always comes from the toggle that was turned on.
 	if(forestOn.isOn) {
 		epicOn.isOn = false;
 		skaOn.isOn = false;
 		sql.UpdateDB("Settings","Track","1");
 	}
 }

 public void EpicOn () {
 	click.Play ();
 	if(epicOn.isOn) {
 		forestOn.isOn = false;
 		skaOn.isOn = false;
 		sql.UpdateDB("Settings","Track","2");
 	}
 }

 public void SkaOn () {
 	click.Play ();
 	if(skaOn.isOn) {
 		forestOn.isOn = false;
 		epicOn.isOn = false;
 		sql.UpdateDB("Settings","Track","3");
 	}
 }

 public void ForestPlay () {
 	click.Play ();
 	// The button's sprite name serves as its play state. Starting one preview resets the other two
 	// buttons to "play" and replaces the clip on the shared tracks source. A second press stops
 	// playback.
 	if(forestb.GetComponent<Image>().sprite.name == "play") {
 			epicb.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 			skab.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 			tracks.Stop();
 			tracks.clip = Resources.Load<AudioClip>("forest");
 			// Plays at full volume, while the other two tracks play at half volume.
 			tracks.volume = 1.0f;
 			tracks.Play();
 			forestb.GetComponent<Image>().sprite = Resources.Load<Sprite>("stop");
 		} else {
 			tracks.Stop();
 			forestb.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 		}
 }

 public void EpicPlay () {
 	click.Play ();
 	if(epicb.GetComponent<Image>().sprite.name == "play") {
 			forestb.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 			skab.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 			tracks.Stop();
 			tracks.clip = Resources.Load<AudioClip>("epic");
 			tracks.volume = 0.5f;
 			tracks.Play();
 			epicb.GetComponent<Image>().sprite = Resources.Load<Sprite>("stop");
 		} else {
 			tracks.Stop();
 			epicb.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 		}
 }

 public void SkaPlay () {
 	click.Play ();
 	if(skab.GetComponent<Image>().sprite.name == "play") {
 			epicb.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 			forestb.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 			tracks.Stop();
 			tracks.clip = Resources.Load<AudioClip>("ska");
 			tracks.volume = 0.5f;
 			tracks.Play();
 			skab.GetComponent<Image>().sprite = Resources.Load<Sprite>("stop");
 		} else {
 			tracks.Stop();
 			skab.GetComponent<Image>().sprite = Resources.Load<Sprite>("play");
 		}
 }

 	public void SoundsOn () 
 	{
 		// The on and off toggles are kept opposite. Whichever handler runs saves the value that
 		// matches the on toggle's resulting state.
 		if(sOn.isOn) 
 		{
 			sOff.isOn = false;
 			sql.UpdateDB("Settings","Sounds","1");
 		} else {
 			sOff.isOn = true;
 			sql.UpdateDB("Settings","Sounds","0");
 		}
 	}

 	public void SoundsOff () 
 	{
 		if(sOff.isOn) 
 		{
 			sOn.isOn = false;
 			sql.UpdateDB("Settings","Sounds","0");
 		} else {
 			sOn.isOn = true;
 			sql.UpdateDB("Settings","Sounds","1");
 		}
 	}

 	public void MusicOn () 
 	{
 		if(mOn.isOn) 
 		{
 			mOff.isOn = false;
 			sql.UpdateDB("Settings","Music","1");
 		} else {
 			mOff.isOn = true;
 			sql.UpdateDB("Settings","Music","0");
 		}
 	}

 	public void MusicOff () 
 	{
 		if(mOff.isOn) 
 		{
 			mOn.isOn = false;
 			sql.UpdateDB("Settings","Music","0");
 		} else {
 			mOn.isOn = true;
 			sql.UpdateDB("Settings","Music","1");
 		}
 	}

 	public void ResetProgress () 
 	{
 		click.Play ();
 		// Opens a confirmation overlay without hiding main. ResetYes or ResetNo closes it.
 		resetask.enabled = true;
 	}

 	public void ResetYes () 
 	{
 		click.Play();
 		// Restores starting resources, buildings, defences, player and per-run progress, then
 		// empties the people and gun tables. Total counters such as Totalkilled and the Feedback
 		// flag are not changed, so the menu level and the achievement checks carry over.
 		sql.NonQuery("UPDATE Resources set Bullets='200', Food='10', Water='10', Wood='10',"+
                  " Stone='10', Metal='10', Med='10'");
    	sql.NonQuery("UPDATE Buildings set SingleBed='0', CraftingTools='0', AnimalTrap='0', WaterFilter='0'");
                  
    	sql.NonQuery("UPDATE Defend set Type='Wood', Health='600' WHERE Name='Block'");
    	sql.NonQuery("UPDATE Defend set Type='1', Health='600' WHERE Name='Pin'");

    	// Writing Head='0' here routes the next Play call to scene 1.
    	sql.NonQuery("UPDATE Player set Name='0', Head='0', Body='0', Legs='0', Lvl='1'");
    	sql.NonQuery("UPDATE Progress set Value='1' WHERE Name='Day'");
    	sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Completed'");
    	sql.NonQuery("UPDATE Progress set Value='3' WHERE Name='Actions'");
    	sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Killed'");
    	sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Dead'");
    	sql.NonQuery("UPDATE Progress set Value='0' WHERE Name='Prenight'");
    	sql.NonQuery("UPDATE Progress set Value='6' WHERE Name='Raidtime'");

    	sql.NonQuery("DELETE FROM People");
    	sql.NonQuery("DELETE FROM Guns");
    	sql.NonQuery("DELETE FROM Raidpeople");
    	sql.NonQuery("DELETE FROM Raidguns");
 		resetask.enabled = false;
 		// Swaps the question panel for an acknowledgement panel, which ResetOk dismisses.
 		resetok.enabled = true;
 	}

 	public void ResetNo ()
 	{
 		click.Play ();
 		resetask.enabled = false;
 	}

 	public void ResetOk ()
 	{
 		click.Play ();
 		resetok.enabled = false;
 	}

 	public void LdrBoard ()
 	{
 		click.Play ();
 		// Achievements are reported and the leaderboard opens only when CheckID passes. Otherwise
 		// the menu stays as it is.
 		if(sql.CheckID()) {

 		if((int.Parse (sql.Query ("SELECT * FROM Progress WHERE Name='Totalkilled'", 2)[1]) >= 100)) {
 			// Reporting 100 percent progress unlocks the achievement. Totals below each threshold
 			// send nothing.
 			Social.ReportProgress("ACHIEVEMENT_ID_KILLED_100",100.0f, success=> { });
 		}

 		if((int.Parse (sql.Query ("SELECT * FROM Progress WHERE Name='Totaldays'", 2)[1]) >= 30)) {
 			Social.ReportProgress("ACHIEVEMENT_ID_DAYS_30",100.0f, success=> { });
 		}

 		if((int.Parse (sql.Query ("SELECT * FROM Progress WHERE Name='Totaldead'", 2)[1]) >= 50)) {
 			Social.ReportProgress("ACHIEVEMENT_ID_DEAD_50",100.0f, success=> { });
 		}

 		if((int.Parse (sql.Query ("SELECT * FROM Progress WHERE Name='Totalkilled'", 2)[1]) >= 1000)) {
 			Social.ReportProgress("ACHIEVEMENT_ID_KILLED_1000",100.0f, success=> { });
 		}


 		main.enabled = false;
 		leaders.enabled = true;
 		// The panel is enabled first, then filled by its Ldrboard component. LdrNo clears those
 		// records when it closes.
 		leaders.GetComponent<Ldrboard>().LoadLocal();

 		}
 	}

 	public void LdrNo () 
 	{
 		click.Play ();
 		main.enabled = true;
 		leaders.enabled = false;
 		leaders.GetComponent<Ldrboard>().ClearRecords();
 	}

 	public void HelpOpen ()
 	{
 		click.Play ();
 		help.GetComponent<HelpScript>().DefaultHelp();
 		main.enabled = false;
 		help.enabled = true;
 	}

 	public void HelpClose () 
 	{
 		click.Play ();
 		main.enabled = true;
 		help.enabled = false;
 	}

 	/// <summary>
 	/// Shown on top of the current screen without hiding main and without a click sound, so other
 	/// code can call it with a message.
 	/// </summary>
 	public void WarningOpen (string message)
 	{
 		warningcanv.enabled = true;
 		warningtext.text = message;
 	}

 	public void WarningClose ()
 	{
 		click.Play ();
 		warningcanv.enabled = false;
 	}

 	public void BillingOpen () 
 	{
 		click.Play ();
 		main.enabled = false;
 		billingcanv.enabled = true;
 	}

 	public void BillingClose () 
 	{
 		click.Play ();
 		main.enabled = true;
 		billingcanv.enabled = false;
 	}

 	/// <summary>
 	/// Plays no click sound because Start calls it at load, not in response to a tap.
 	/// </summary>
 	public void FeedbackShow () 
 	{
 		main.enabled = false;
 		feedcanv.enabled = true;
 	}

 	/// <summary>
 	/// Leaves Feedback unchanged, so the prompt can return the next time the scene starts.
 	/// </summary>
 	public void FeedbackNotNow () 
 	{
 		click.Play();
 		main.enabled = true;
 		feedcanv.enabled = false;
 	}

 	public void FeedbackNever () 
 	{
 		click.Play();
 		sql.NonQuery("UPDATE Progress set Value='1' WHERE Name='Feedback'");
 		main.enabled = true;
 		feedcanv.enabled = false;
 	}

 	public void FeedbackYes () 
 	{
 		click.Play();
 		sql.NonQuery("UPDATE Progress set Value='1' WHERE Name='Feedback'");
 		// Marks feedback as done before opening the store page.
 		Application.OpenURL("market://details?id=com.norravo.zombieforest");
 		main.enabled = true;
 		feedcanv.enabled = false;
 	}

 	/// <summary>
 	/// Opens an external community page in the system handler without changing any canvas.
 	/// </summary>
 	public void VK()
 	{
 		Application.OpenURL("http://vk.com/zforestgame");
 	}

 	public void LevelHelpOpen () {
 		click.Play();
 		main.enabled = false;
 		levelhelpcanv.enabled = true;
 	}
 	public void LevelHelpClose () {
 		click.Play();
 		main.enabled = true;
 		levelhelpcanv.enabled = false;
 	}

 	public void B1ggerOpen () {
 		click.Play();
 		main.enabled = false;
 		b1ggercanv.enabled = true;
 	}

 	public void B1ggerClose () {
 		click.Play();
 		main.enabled = true;
 		b1ggercanv.enabled = false;
 	}

 	/// <summary>
 	/// Opens another game's store page, leaving the promo panel open.
 	/// </summary>
 	public void GetB1gger () {
 		click.Play();
 		Application.OpenURL("market://details?id=com.norravo.b1gger");
 	}

 	/// <summary>
 	/// Opens the privacy policy page externally.
 	/// </summary>
 	public void PrivacyOpen()
 	{
 		click.Play();
 		Application.OpenURL("http://privacy.example/zombie-forest-privacy-policy/");
 	}
}
