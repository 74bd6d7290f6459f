/*
 * Runs a countdown for a gun upgrade, showing the time left in a Text and progress in a Slider,
 * and raises the gun's level in the database when it reaches zero. Update adds frame time to a
 * DateTime and derives the remaining minutes and seconds from its Minute and Second parts.
 * GunUpgrade writes the new level, refreshes the guns menu and disables this object. The countdown
 * display only updates while run is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GunsTimer : MonoBehaviour {

  public int minutesTimer = 1;
  public int secondsTimer = 59;
  public Text counter;
  public Slider slider;
  public string gunname;
  public string gunlvl;
  public SQL sql;

  /// <summary>
  /// Elapsed time, counted up from DateTime's default value; only its Minute and Second parts are
  /// read.
  /// </summary>
  DateTime timer = new DateTime ();

  private int minutesLeft;
  private int secondsLeft;

  public Translate3 locale;
  private string[] langdata;

  public bool run;

  void Start () {
    // With the defaults 1 and 59, the slider range is 119 seconds.
    slider.maxValue = minutesTimer * 60 + secondsTimer;
    slider.value = 0;
    locale = GameObject.Find ("Main Camera").GetComponent<Translate3> ();
    langdata = locale.langdata;
  }

  void Update () {
    timer = timer.AddSeconds(Time.deltaTime);
    if (run) {
      // After 30 elapsed seconds, minutesLeft is 1 - 0 = 1 and secondsLeft is 59 - 30 = 29.
      minutesLeft = (minutesTimer - this.timer.Minute);
      secondsLeft = (secondsTimer - this.timer.Second);


      if (minutesLeft > 0) {
        counter.text = minutesLeft + " " + langdata[37] + " " + secondsLeft + " " + langdata[38];
      } else counter.text = (secondsLeft) + " " + langdata[38];

      // Continuing that example, the slider value is 119 - (60 + 29) = 30, so the bar fills as
      // time passes.
      slider.value = slider.maxValue - (minutesLeft * 60 + secondsLeft);

      if (minutesLeft == 0 && secondsLeft == 0) {
        GunUpgrade ();
      }
    }
  }

  public void StartTimer () {
    slider.maxValue = minutesTimer * 60 + secondsTimer;
    slider.value = 0;
  }

  /// <summary>
  /// Doubles single quotes so the value can sit inside a quoted SQL literal; null is returned
  /// unchanged.
  /// </summary>
  static string EscapeSql (string value) {
    return value == null ? value : value.Replace ("'", "''");
  }

  void GunUpgrade () {
    run = false;
    // Resets elapsed time so the next run starts from zero.
    timer = new DateTime ();
    string[] owner = sql.Query ("SELECT Owner from Guns WHERE Gun='" + EscapeSql (gunname) + "' AND Lvl='" + EscapeSql (gunlvl) + "'", 1);
    // The rowid subquery with LIMIT 1 raises only one matching row, even if several rows share the
    // gun, level and owner.
    sql.NonQuery ("UPDATE Guns set Lvl='" + (int.Parse (gunlvl) + 1).ToString () + "' WHERE rowid in (SELECT rowid FROM Guns WHERE Gun='" + EscapeSql (gunname) + "' AND Lvl='" + EscapeSql (gunlvl) + "' AND Owner='" + EscapeSql (owner[0]) + "' ORDER BY Gun ASC LIMIT 1)");
    if (owner[0] == "Player") {
      sql.NonQuery ("UPDATE Player set Lvl='" + (int.Parse (gunlvl) + 1).ToString () + "'");
    } else sql.NonQuery ("UPDATE People set Lvl='" + (int.Parse (gunlvl) + 1).ToString () + "' WHERE Name='" + EscapeSql (owner[0]) + "'");

    GameObject.Find ("GunsCanvas").GetComponent<GunsMenu> ().LoadGuns ();
    GameObject.Find ("Main Camera").GetComponent<DaysTimer> ().stack--;

    if (int.Parse (gunlvl) + 1 >= 10) {
      Social.ReportProgress ("ACHIEVEMENT_ID_PLACEHOLDER", 100d, (bool success) => {});
    }

    this.gameObject.SetActive (false);
  }

  /// <summary>
  /// Finishes the upgrade at once only when the player is not premium and Ads() returns true.
  /// </summary>
  public void SkipGunUpgrade () {
    if (!GameObject.Find ("Main Camera").GetComponent<InGameUI> ().premium && GameObject.Find ("Main Camera").GetComponent<InGameUI> ().Ads ()) {
      GunUpgrade ();
    }
  }
}
