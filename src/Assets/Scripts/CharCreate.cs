/*
 * Character creation: arrow buttons cycle head, body and leg sprite sets numbered 1 to 50, and
 * RandomData picks all three plus a name. StartGame stores the choice with a random starting gun
 * and loads scene 3. Start derives the starting level from the saved kill count, and GoodHead
 * re-fits the head frame whenever the head changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharCreate : MonoBehaviour {

	/// <summary>
	/// Sprite set numbers, each kept within 1 to 50 and used in the Resources path
	/// Characters/People/{id}/.
	/// </summary>
	int headID = 1;
	int bodyID = 1;
	int legsID = 1;
	int gunID;
	/// <summary>
	/// Starting guns; StartGame picks one at random.
	/// </summary>
	private string[] GunsArray = new string[] {"Dragunov", "M21", "Remington"};
	public SQL sql;
	int gamelvl;
	float tempgamelvl;

	public Image Body;
	public Image Arm1; 
	public Image Arm2;
	public Image Leg1;
	public Image Leg2;
	public Image Head;
	public InputField namefield;
	public Names names;
	public Canvas warning;
	public RectTransform headbox;
	public AudioSource click;

	void Start() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
		// Level is log2 of the Totalkilled count minus 5 once that log exceeds 7: 200 kills gives
		// log2 ≈ 7.64, floor 7, level 2, while 128 kills or fewer, zero included, give level 1.
		tempgamelvl = Mathf.Log(int.Parse(sql.Query("SELECT * FROM Progress WHERE Name='Totalkilled'",2)[1]),2);
		if (tempgamelvl>7) {
			gamelvl = Mathf.FloorToInt(tempgamelvl) - 5;
		} else {
			gamelvl = 1;
		}
	}

	void Update() {
		// Escape returns to the scene at build index 0.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene(0);
		}
	}

	public void UpRight() {
		click.Play();
		// Stepping right past 50 wraps to 1; the matching left buttons wrap from 1 to 50.
		if (headID < 50) {
			headID = headID + 1;
		} else {
			headID = 1;
		}		
		Head.sprite = Resources.Load<Sprite> ("Characters/People/" + headID + "/Head");
		// Re-fit the head frame for the new head.
		GoodHead ();
	}

	public void UpLeft() {
		click.Play();
		if (headID > 1) {
			headID = headID - 1;
		} else {
			headID = 50;
		}
		Head.sprite = Resources.Load<Sprite> ("Characters/People/" + headID + "/Head");
		GoodHead ();
	}

	public void MidRight() {
		click.Play();
		if (bodyID < 50) {
			bodyID = bodyID + 1;
		} else {
			bodyID = 1;
		}
		// A body set also supplies both arm sprites, so all three change together.
		Body.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Body");
		Arm1.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Arm-1");
		Arm2.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Arm-2");
	}

	public void MidLeft() {
		click.Play();
		if (bodyID > 1) {
			bodyID = bodyID - 1;
		} else {
			bodyID = 50;
		}
		Body.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Body");
		Arm1.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Arm-1");
		Arm2.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Arm-2");
	}

	public void DownRight() {
		click.Play();
		if (legsID < 50) {
			legsID = legsID + 1;
		} else {
			legsID = 1;
		}
		Leg1.sprite = Resources.Load<Sprite> ("Characters/People/" + legsID + "/Leg-1");
		Leg2.sprite = Resources.Load<Sprite> ("Characters/People/" + legsID + "/Leg-2");
	}

	public void DownLeft() {
		click.Play();
		if (legsID > 1) {
			legsID = legsID - 1;
		} else {
			legsID = 50;
		}
		Leg1.sprite = Resources.Load<Sprite> ("Characters/People/" + legsID + "/Leg-1");
		Leg2.sprite = Resources.Load<Sprite> ("Characters/People/" + legsID + "/Leg-2");
	}

	public void BacktoMenu() {
		click.Play();
		SceneManager.LoadScene(0);
	}


	public void StartGame() {
		click.Play();
		// An empty name shows the warning canvas instead of starting.
		if (namefield.text != string.Empty) {
			gunID = Random.Range(0,GunsArray.Length);
			// Single quotes in the name are doubled so it stays one SQL string literal; the UPDATE
			// has no WHERE clause, so it writes every Player row.
			sql.NonQuery("UPDATE Player set Name = '" + namefield.text.Replace("'", "''") + "', Head = '" + headID.ToString() + "', Body = '" + bodyID.ToString() + "', Legs = '" + legsID.ToString() + "', Gun = '" + GunsArray[gunID] + "', Lvl='" + gamelvl.ToString() + "'");
			// The same gun is also recorded in Guns with Owner 'Player' at the starting level.
			sql.NonQuery("INSERT INTO Guns (Gun,Lvl,Owner) VALUES ('" + GunsArray[gunID] + "','" + gamelvl.ToString() + "','Player')");
			SceneManager.LoadScene(3);
		} else {
			warning.enabled = true;
		}
	}

	public void RandomData() {
		click.Play();
		// Integer Random.Range excludes the upper bound: name index 0 to 1217 and part ids 1 to
		// 50.
		namefield.text = names.NamesArray[Random.Range(0,1218)];
		headID = Random.Range(1,51);
		bodyID = Random.Range(1,51);
		legsID = Random.Range(1,51);
		Head.sprite = Resources.Load<Sprite> ("Characters/People/" + headID + "/Head");
		Body.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Body");
		Arm1.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Arm-1");
		Arm2.sprite = Resources.Load<Sprite> ("Characters/People/" + bodyID + "/Arm-2");
		Leg1.sprite = Resources.Load<Sprite> ("Characters/People/" + legsID + "/Leg-1");
		Leg2.sprite = Resources.Load<Sprite> ("Characters/People/" + legsID + "/Leg-2");
		GoodHead ();
	}

	public void WarningOK() {
		click.Play();
		warning.enabled = false;
	}

	/// <summary>
	/// Sets the head frame's scale and offsets for the head ids listed below; every other id gets
	/// the default values, which also undo the previous head's adjustments.
	/// </summary>
	void GoodHead() {
		switch (headID) {
		case 6:
			headbox.localScale = new Vector3(1.1f, 1.2f, 1);
			headbox.offsetMin = new Vector2(-0.35f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 5:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-0.35f, -4f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 9:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-0.35f, -5f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 20:
			headbox.localScale = new Vector3(1.1f, 1.2f, 1);
			headbox.offsetMin = new Vector2(-0.35f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 23:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-0.35f, -4f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 24:
			headbox.localScale = new Vector3(1.1f, 1.2f, 1);
			headbox.offsetMin = new Vector2(-0.35f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 29:
			headbox.localScale = new Vector3(1.2f, 1.1f, 1);
			headbox.offsetMin = new Vector2(-0.35f, -1.36f);
			headbox.offsetMax = new Vector2(4f, 0.83f);
			break;
		case 32:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-0.35f, -6f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 35:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-4f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 36:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-0.35f, -4);
			headbox.offsetMax = new Vector2(0.34f, -4f);
			break;
		case 38:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-6f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 39:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-12f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 42:
			headbox.localScale = new Vector3(1.1f, 1.1f, 1);
			headbox.offsetMin = new Vector2(-0.35f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 43:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-0.35f, -6f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 46:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-7f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 47:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-0.35f, -10);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 48:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-7f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		case 49:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-6f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		default:
			headbox.localScale = new Vector3(1, 1, 1);
			headbox.offsetMin = new Vector2(-0.35f, -1.36f);
			headbox.offsetMax = new Vector2(0.34f, 0.83f);
			break;
		}
	}
}
