/*
 * Tracks one battle survivor's health and decides each frame whether it dies. When health reaches
 * zero it spends medkits from the counter text on the "Main Camera" BattleScript to revive the
 * survivor, and it dies only when that counter is "0". Die records the death in BattleScript,
 * removes the survivor from the Raidpeople table, marks its guns unowned and saves the updated
 * dead count. BulletShot is where damage comes in. Update then notices the lowered health on the
 * next frame.
 */
using System.Collections;
using UnityEngine;

public class BattleSurvScript : MonoBehaviour
{
	public string survname;

	public string gun;

	public bool dead;

	public GameObject BloodParticles;

	public int shealth = 100;

	public int lvl = 1;

	private void Start()
	{
		// Start replaces the inspector value of 100 with 40 per level, so lvl 3 gives 120.
		shealth = 40 * lvl;
	}
	
	void Update()
	{
		// The dead flag makes the death path run only once, even though health stays at or below
		// zero afterwards.
		if (shealth <= 0 && !dead)
		{
			if (GameObject.Find("Main Camera").GetComponent<BattleScript>().mymedstext.text != "0")
			{
				// Each pass spends one medkit and adds one full level's worth of health. For
				// example, at lvl 2 with shealth -90, the first pass gives -10 and the second
				// gives 70, costing two medkits. The counter is read back from the UI text with
				// int.Parse, so text that is not a number throws.
				while (shealth <= 0)
				{
					if (GameObject.Find("Main Camera").GetComponent<BattleScript>().mymedstext.text == "0")
					{
						dead = true;
						gameObject.tag = "SurvDead";
						StartCoroutine(Die());
						break;
					}
					GameObject.Find("Main Camera").GetComponent<BattleScript>().mymedstext.text = (int.Parse(GameObject.Find("Main Camera").GetComponent<BattleScript>().mymedstext.text) - 1).ToString();
					shealth += 40 * lvl;
				}
			}
			else
			{
				dead = true;
				gameObject.tag = "SurvDead";
				StartCoroutine(Die());
			}
		}
	}

	private static string EscapeSql(string value)
	{
		// Doubles single quotes so the name can sit inside a quoted SQL literal. Null is returned
		// unchanged.
		return value == null ? null : value.Replace("'", "''");
	}

	/// <summary>
	/// All the work runs on the coroutine's first step. The final 0.2 s wait has nothing after it.
	/// </summary>
	private IEnumerator Die()
	{
		gameObject.GetComponent<Animation>().Stop();
		gameObject.GetComponent<Animation>()["SurvDead"].enabled = true;
		gameObject.GetComponent<Animation>()["SurvDead"].speed = 0.5f;
		gameObject.GetComponent<Animation>().Play("SurvDead");
		GameObject.Find("Main Camera").GetComponent<BattleScript>().deadsurvs.Add(survname);
		// Setting Owner to '0' is the unowned marker that ChangeGun shows as "---".
		GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("DELETE FROM Raidpeople WHERE Name='" + EscapeSql(survname) + "'");
		GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Raidguns set Owner = '0' where Owner = '" + EscapeSql(survname) + "'");
		GameObject.Find("Main Camera").GetComponent<BattleScript>().dead++;
		// The in-memory dead counter is incremented first and then written as text into the
		// Progress row named 'Dead'.
		GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Progress set Value='" + GameObject.Find("Main Camera").GetComponent<BattleScript>().dead + "' WHERE Name='Dead'");
		// A gun name with no case leaves every weapon component enabled. A listed name whose
		// component is missing gives null from GetComponent, and the assignment then throws.
		switch (gun)
		{
			case "AK47":
				gameObject.GetComponent<BattleAK47>().enabled = false;
				break;
			case "M16":
				gameObject.GetComponent<BattleM16>().enabled = false;
				break;
			case "MP5":
				gameObject.GetComponent<BattleMP5>().enabled = false;
				break;
			case "Ingram":
				gameObject.GetComponent<BattleIngram>().enabled = false;
				break;
			case "DE":
				gameObject.GetComponent<BattleDE>().enabled = false;
				break;
			case "Makarov":
				gameObject.GetComponent<BattleMakarov>().enabled = false;
				break;
			case "Glock":
				gameObject.GetComponent<BattleGlock>().enabled = false;
				break;
			case "Remington":
				gameObject.GetComponent<BattleRemington>().enabled = false;
				break;
			case "Dragunov":
				gameObject.GetComponent<BattleDragunov>().enabled = false;
				break;
			case "M21":
				gameObject.GetComponent<BattleM21>().enabled = false;
				break;
			case "Ithaca":
				gameObject.GetComponent<BattleIthaca>().enabled = false;
				break;
			case "Mossberg":
				gameObject.GetComponent<BattleMossberg>().enabled = false;
				break;
			case "Winchester":
				gameObject.GetComponent<BattleWinchester>().enabled = false;
				break;
		}
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Hits on a dead survivor are ignored and do not destroy the projectile. Health may go
	/// negative here; Update handles it.
	/// </summary>
	public void BulletShot(int bdamage, Collider2D other)
	{
		if (!dead)
		{
			Instantiate(BloodParticles, gameObject.transform.position, BloodParticles.transform.rotation);
			shealth -= bdamage;
			Destroy(other.gameObject);
		}
	}
}
