/*
 * Drives a resource-exchange panel where three dropdowns choose what to give, how much, and what
 * to receive. Ready4Change recomputes the offered amount and wires the exchange button. ClearLists
 * and ClearCountList refill the dropdowns, in Russian or English by locale.lang or from the SQL
 * Guns table when guns are offered, and both end by calling Ready4Change so the preview and button
 * match the new captions. Decisions read the dropdowns' caption text, except in the gun branch,
 * which indexes the queried arrays by rescount.value. Clicking the button passes English names and
 * amounts to InGameUI.MakeChangeButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeMenu : MonoBehaviour {

	public Text food;
	public Text wood;
	public Text stone;
	public Text metal;
	public Text water;
	public Text med;
	public Text bullets;
	public Text totalcount;
	public Dropdown resname;
	public Dropdown rescount;
	public Dropdown otherres;
	public ChangeTimer timer;
	public Button changebutton;
	public Canvas changecanvas;
	public Translate3 locale;
	public SQL sql;
	/// <summary>
	/// Exchange weights of the given (k1) and received (k2) resource: 0.5 for food, water, medicine
	/// and bullets, 0.3 for wood, stone and metal, and for a gun a value derived from its type and
	/// level.
	/// </summary>
	float k1;
	float k2;
	/// <summary>
	/// Text field holding the player's stock of the resource being given; null when a gun is
	/// offered.
	/// </summary>
	Text myres;
	/// <summary>
	/// English names handed to MakeChangeButton, whatever the display language.
	/// </summary>
	string localeres1;
	string localeres2;
	/// <summary>
	/// Parallel arrays filled by ClearCountList: guns[i] and lvls[i] come from the same table rows,
	/// and Ready4Change indexes both by rescount.value.
	/// </summary>
	string[] guns;
	string[] lvls;

	/// <summary>
	/// Recomputes the preview and button state; does nothing while the panel's canvas is disabled.
	/// </summary>
	public void Ready4Change() {
		if (changecanvas.enabled) {
			// Each resource is listed under both its English and Russian caption, so either
			// language maps to the same stock field and weight.
			switch (resname.captionText.text) {
			case "Food":
				myres = food;
				k1 = 0.5f;
				break;
			case "Water": 
				myres = water;
				k1 = 0.5f;
				break;
			case "Wood": 
				myres = wood;
				k1 = 0.3f;
				break;
			case "Stone": 
				myres = stone;
				k1 = 0.3f;
				break;
			case "Metal": 
				myres = metal;
				k1 = 0.3f;
				break;
			case "Medicine": 
				myres = med;
				k1 = 0.5f;
				break;
			case "Bullets": 
				myres = bullets;
				k1 = 0.5f;
				break;
			case "Еда":
				myres = food;
				k1 = 0.5f;
				break;
			case "Вода": 
				myres = water;
				k1 = 0.5f;
				break;
			case "Дерево": 
				myres = wood;
				k1 = 0.3f;
				break;
			case "Камень": 
				myres = stone;
				k1 = 0.3f;
				break;
			case "Железо": 
				myres = metal;
				k1 = 0.3f;
				break;
			case "Медикаменты": 
				myres = med;
				k1 = 0.5f;
				break;
			case "Патроны": 
				myres = bullets;
				k1 = 0.5f;
				break;
			case "Guns":
				myres = null;
				k1 = 1f;
				break;
			case "Оружие":
				myres = null;
				k1 = 1f;
				break;
			}
			// No gun cases here, since the otherres lists built in ClearLists never offer guns.
			switch (otherres.captionText.text) {
			case "Food":
				k2 = 0.5f;
				break;
			case "Water": 
				k2 = 0.5f;
				break;
			case "Wood": 
				k2 = 0.3f;
				break;
			case "Stone": 
				k2 = 0.3f;
				break;
			case "Metal": 
				k2 = 0.3f;
				break;
			case "Medicine": 
				k2 = 0.5f;
				break;
			case "Bullets": 
				k2 = 0.5f;
				break;
			case "Еда":
				k2 = 0.5f;
				break;
			case "Вода": 
				k2 = 0.5f;
				break;
			case "Дерево": 
				k2 = 0.3f;
				break;
			case "Камень": 
				k2 = 0.3f;
				break;
			case "Железо": 
				k2 = 0.3f;
				break;
			case "Медикаменты": 
				k2 = 0.5f;
				break;
			case "Патроны": 
				k2 = 0.5f;
				break;
			}
			if (myres != null) {
				// Offered amount is round((k1 - k2 + 0.5) * count): giving 10 Food (0.5) for Wood
				// (0.3) yields round(0.7 * 10) = 7, the reverse yields 3, and equal weights yield
				// half the count.
				totalcount.text = Mathf.Round(((k1 - k2) + 0.5f) * int.Parse(rescount.captionText.text)).ToString();
				// The button is enabled only when the stock is at least the chosen count and
				// DaysTimer still has actions left.
				if (int.Parse(myres.text) >= int.Parse(rescount.captionText.text) && GameObject.Find("Main Camera").GetComponent<DaysTimer>().actions>0) {
					// Translates Russian captions to English; the default passes English captions
					// through unchanged.
					switch (resname.captionText.text) {
					case "Еда":
						localeres1 = "Food";
						break;
					case "Вода": 
						localeres1 = "Water";
						break;
					case "Дерево": 
						localeres1 = "Wood";
						break;
					case "Камень": 
						localeres1 = "Stone";
						break;
					case "Железо": 
						localeres1 = "Metal";
						break;
					case "Медикаменты": 
						localeres1 = "Medicine";
						break;
					case "Патроны": 
						localeres1 = "Bullets";
						break;
					default:
						localeres1 = resname.captionText.text;
						break;
					}
					switch (otherres.captionText.text) {
					case "Еда":
						localeres2 = "Food";
						break;
					case "Вода": 
						localeres2 = "Water";
						break;
					case "Дерево": 
						localeres2 = "Wood";
						break;
					case "Камень": 
						localeres2 = "Stone";
						break;
					case "Железо": 
						localeres2 = "Metal";
						break;
					case "Медикаменты": 
						localeres2 = "Medicine";
						break;
					case "Патроны": 
						localeres2 = "Bullets";
						break;
					default:
						localeres2 = otherres.captionText.text;
						break;
					}
					// Clearing first keeps repeated calls from stacking several handlers on the
					// button. The delegate reads these fields and caption texts when clicked, not
					// when added.
					changebutton.onClick.RemoveAllListeners();
					changebutton.onClick.AddListener(delegate {
						GameObject.Find("Main Camera").GetComponent<InGameUI>().MakeChangeButton(localeres1, int.Parse(rescount.captionText.text), localeres2, int.Parse(totalcount.text));
					});
					changebutton.enabled = true;
				} else {
					changebutton.enabled = false;
				}
			} else if (GameObject.Find("Main Camera").GetComponent<DaysTimer>().actions>0) {
				if (rescount.captionText.text == string.Empty) {
					changebutton.enabled = false;
				} else {
					switch (otherres.captionText.text) {
					case "Еда":
						localeres2 = "Food";
						break;
					case "Вода": 
						localeres2 = "Water";
						break;
					case "Дерево": 
						localeres2 = "Wood";
						break;
					case "Камень": 
						localeres2 = "Stone";
						break;
					case "Железо": 
						localeres2 = "Metal";
						break;
					case "Медикаменты": 
						localeres2 = "Medicine";
						break;
					case "Патроны": 
						localeres2 = "Bullets";
						break;
					default:
						localeres2 = otherres.captionText.text;
						break;
					}
					changebutton.enabled = true;
					// Gun weight k1 is a per-type multiplier times level times 0.5; an unknown gun
					// name turns the just-enabled button off again.
					switch (guns[rescount.value]) {
					case "Makarov":
						k1 = int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "Glock": 
						k1 = 1.1f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "DE": 
						k1 = 1.2f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "AK47": 
						k1 = 2 * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "M16": 
						k1 = 2 * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "MP5": 
						k1 = 1.9f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "Ingram": 
						k1 = 1.5f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "Dragunov": 
						k1 = 2.2f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "M21": 
						k1 = 2.2f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "Remington": 
						k1 = 2.2f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "Winchester": 
						k1 = 2.5f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "Ithaca": 
						k1 = 2.5f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					case "Mossberg": 
						k1 = 2.5f * int.Parse(lvls[rescount.value]) * 0.5f;
						break;
					default:
						changebutton.enabled = false;
						break;
					}
					// Guns are valued as a lot of 30: a level-2 Makarov (k1 = 1) offered for Food
					// (k2 = 0.5) gives round((1 - 0.5 + 0.5) * 30) = 30.
					totalcount.text = Mathf.Round(((k1 - k2) + 0.5f) * 30).ToString();
					changebutton.onClick.RemoveAllListeners();
					changebutton.onClick.AddListener(delegate {
						// The gun name and its level take the place of the resource name and
						// count.
						GameObject.Find("Main Camera").GetComponent<InGameUI>().MakeChangeButton(guns[rescount.value], int.Parse(lvls[rescount.value]),localeres2, int.Parse(totalcount.text));
					});
				}
			} else {
				changebutton.enabled = false;
			}
		}
	}

	/// <summary>
	/// Resets all three dropdowns to their first option, choosing the Russian or English lists by
	/// locale.lang, then refreshes the preview.
	/// </summary>
	public void ClearLists() {
		rescount.options.Clear();
		rescount.options.Add(new Dropdown.OptionData("5"));
		rescount.options.Add(new Dropdown.OptionData("10"));
		rescount.options.Add(new Dropdown.OptionData("20"));
		rescount.options.Add(new Dropdown.OptionData("30"));
		rescount.options.Add(new Dropdown.OptionData("50"));
		rescount.options.Add(new Dropdown.OptionData("100"));
		rescount.options.Add(new Dropdown.OptionData("200"));
		rescount.options.Add(new Dropdown.OptionData("500"));
		// The caption is written directly because Ready4Change reads captionText rather than
		// value.
		rescount.captionText.text = "5";
		rescount.value = 0;
		if (locale.lang == "RU") {
			resname.options.Clear();
			resname.options.Add(new Dropdown.OptionData("Еда"));
			resname.options.Add(new Dropdown.OptionData("Вода"));
			resname.options.Add(new Dropdown.OptionData("Дерево"));
			resname.options.Add(new Dropdown.OptionData("Камень"));
			resname.options.Add(new Dropdown.OptionData("Железо"));
			resname.options.Add(new Dropdown.OptionData("Медикаменты"));
			resname.options.Add(new Dropdown.OptionData("Патроны"));
			resname.options.Add(new Dropdown.OptionData("Оружие"));
			resname.captionText.text = "Еда";
			resname.value = 0;
			otherres.options.Clear();
			otherres.options.Add(new Dropdown.OptionData("Еда"));
			otherres.options.Add(new Dropdown.OptionData("Вода"));
			otherres.options.Add(new Dropdown.OptionData("Дерево"));
			otherres.options.Add(new Dropdown.OptionData("Камень"));
			otherres.options.Add(new Dropdown.OptionData("Железо"));
			otherres.options.Add(new Dropdown.OptionData("Медикаменты"));
			otherres.options.Add(new Dropdown.OptionData("Патроны"));
			otherres.captionText.text = "Еда";
			otherres.value = 0;	
		} else {
			resname.options.Clear();
			resname.options.Add(new Dropdown.OptionData("Food"));
			resname.options.Add(new Dropdown.OptionData("Water"));
			resname.options.Add(new Dropdown.OptionData("Wood"));
			resname.options.Add(new Dropdown.OptionData("Stone"));
			resname.options.Add(new Dropdown.OptionData("Metal"));
			resname.options.Add(new Dropdown.OptionData("Medicine"));
			resname.options.Add(new Dropdown.OptionData("Bullets"));
			resname.options.Add(new Dropdown.OptionData("Guns"));
			resname.captionText.text = "Food";
			resname.value = 0;
			otherres.options.Clear();
			otherres.options.Add(new Dropdown.OptionData("Food"));
			otherres.options.Add(new Dropdown.OptionData("Water"));
			otherres.options.Add(new Dropdown.OptionData("Wood"));
			otherres.options.Add(new Dropdown.OptionData("Stone"));
			otherres.options.Add(new Dropdown.OptionData("Metal"));
			otherres.options.Add(new Dropdown.OptionData("Medicine"));
			otherres.options.Add(new Dropdown.OptionData("Bullets"));
			otherres.captionText.text = "Food";
			otherres.value = 0;
		}
		Ready4Change();
	}

	/// <summary>
	/// Refills the count dropdown after the offered resource changes: gun captions load guns with
	/// Owner '0' from the Guns table, other captions restore the fixed amounts 5 to 500.
	/// </summary>
	public void ClearCountList() {
		if (resname.captionText.text == "Оружие") {
			guns = null;
			// Both queries request up to 100 rows; the loop below stops at the first null entry.
			guns = sql.MassQuery("SELECT Gun from Guns WHERE Owner='0'", 100);
			lvls = null;
			lvls = sql.MassQuery("SELECT Lvl from Guns WHERE Owner='0'", 100);
			rescount.options.Clear();
			// With no guns the caption is left empty, which Ready4Change treats as a reason to
			// disable the button.
			if (guns[0] != null) {
				for (int i = 0; i < guns.Length; i++) {
					if (guns[i] == null) {
						break;
					} else {
						rescount.options.Add(new Dropdown.OptionData(guns[i] + " ур. " + lvls[i]));
					}
				}
				rescount.captionText.text = guns[0] + " ур. " + lvls[0];
				rescount.value = 0;
			} else {
				rescount.captionText.text = string.Empty;
			}
		} else if (resname.captionText.text == "Guns") {
			guns = null;
			guns = sql.MassQuery("SELECT Gun from Guns WHERE Owner='0'", 100);
			lvls = null;
			lvls = sql.MassQuery("SELECT Lvl from Guns WHERE Owner='0'", 100);
			rescount.options.Clear();
			if (guns[0] != null) {
				for (int i = 0; i < guns.Length; i++) {
					if (guns[i] == null) {
						break;
					} else {
						rescount.options.Add(new Dropdown.OptionData(guns[i] + " lvl " + lvls[i]));
					}
				}
				rescount.captionText.text = guns[0] + " lvl " + lvls[0];
				rescount.value = 0;
			} else {
				rescount.captionText.text = string.Empty;
			}
		} else {
			rescount.options.Clear();
			rescount.options.Add(new Dropdown.OptionData("5"));
			rescount.options.Add(new Dropdown.OptionData("10"));
			rescount.options.Add(new Dropdown.OptionData("20"));
			rescount.options.Add(new Dropdown.OptionData("30"));
			rescount.options.Add(new Dropdown.OptionData("50"));
			rescount.options.Add(new Dropdown.OptionData("100"));
			rescount.options.Add(new Dropdown.OptionData("200"));
			rescount.options.Add(new Dropdown.OptionData("500"));
			rescount.captionText.text = "5";
			rescount.value = 0;
		}
		Ready4Change();
	}
}
