/*
 * Counts down a pending exchange and, when it ends, credits the received resource, saves it, and
 * resets the exchange panel. Update adds frame time to a DateTime starting at midnight and derives
 * the remaining minutes and seconds from its Minute and Second, so with 14 and 59 the countdown
 * ends 14:59 after the timer field was last reset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChangeTimer : MonoBehaviour {

	public int minutesTimer = 14;

	public int secondsTimer = 59;
	public Text counter;
	public Slider slider;
	public string resname;
	public int rescount;
	public Text food;
	public Text wood;
	public Text stone;
	public Text metal;
	public Text water;
	public Text med;
	public Text bullets;
	DateTime timer = new DateTime();
	int minutesLeft;
	int secondsLeft;
	string[] langdata;
	public bool run;
	public Translate3 locale;
	public ChangeMenu chmenu;

	void Start() {
		locale = GameObject.Find("Main Camera").GetComponent<Translate3>();
		langdata = locale.langdata;
		slider.maxValue = minutesTimer * 60 + secondsTimer;
		slider.value = 0;
	}

	void Update() {
		timer = timer.AddSeconds(Time.deltaTime);
		if (run) {
			minutesLeft = minutesTimer - timer.Minute;
			secondsLeft = secondsTimer - timer.Second;
			if (minutesLeft>0) {
				// The two localized words follow the minute and second counts; under a minute only
				// seconds are shown.
				counter.text = minutesLeft + " " + langdata[37] + " " + secondsLeft + " " + langdata[38];
			} else {
				counter.text = secondsLeft + " " + langdata[38];
			}
			// Slider shows elapsed seconds out of the total set in Start or StartTimer.
			slider.value = slider.maxValue - (minutesLeft * 60 + secondsLeft);
			if ((minutesLeft == 0) && (secondsLeft == 0)) {
				MakeChange();
			}
		}
	}

	public void StartTimer() {
		slider.maxValue = minutesTimer * 60 + secondsTimer;
		slider.value = 0;
	}

	/// <summary>
	/// Stops the countdown, resets the clock, adds rescount to the stock named by resname (English
	/// names only), saves through DataLoad, decrements DaysTimer.stack, resets the menu and
	/// deactivates this object.
	/// </summary>
	void MakeChange() {
		run = false;
		timer = new DateTime();
		switch (resname) {
		case "Food":
			food.text = (int.Parse(food.text) + rescount).ToString();
			break;
		case "Water":
			water.text = (int.Parse(water.text) + rescount).ToString();
			break;
		case "Wood":
			wood.text = (int.Parse(wood.text) + rescount).ToString();
			break;
		case "Stone":
			stone.text = (int.Parse(stone.text) + rescount).ToString();
			break;
		case "Metal":
			metal.text = (int.Parse(metal.text) + rescount).ToString();
			break;
		case "Medicine":
			med.text = (int.Parse(med.text) + rescount).ToString();
			break;
		case "Bullets":
			bullets.text = (int.Parse(bullets.text) + rescount).ToString();
			break;
		}
		GameObject.Find("Main Camera").GetComponent<DataLoad>().WriteRes();
		GameObject.Find("Main Camera").GetComponent<DaysTimer>().stack--;
		chmenu.ClearLists();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Finishes at once only for non-premium players and only when Ads() returns true.
	/// </summary>
	public void SkipChange () {
		if (!GameObject.Find("Main Camera").GetComponent<InGameUI>().premium) {
			if (GameObject.Find("Main Camera").GetComponent<InGameUI>().Ads()) {
				MakeChange();
			}
		}
	}
}
