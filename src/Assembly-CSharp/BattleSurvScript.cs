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
		shealth = 40 * lvl;
	}
	
	void Update()
	{
		if (shealth <= 0 && !dead)
		{
			if (GameObject.Find("Main Camera").GetComponent<BattleScript>().mymedstext.text != "0")
			{
				while (shealth <= 0)
				{
					if (GameObject.Find("Main Camera").GetComponent<BattleScript>().mymedstext.text == "0")
					{
						dead = true;
						base.gameObject.tag = "SurvDead";
						base.StartCoroutine(Die());
						break;
					}
					GameObject.Find("Main Camera").GetComponent<BattleScript>().mymedstext.text = (int.Parse(GameObject.Find("Main Camera").GetComponent<BattleScript>().mymedstext.text) - 1).ToString();
					shealth += 40 * lvl;
				}
			}
			else
			{
				dead = true;
				base.gameObject.tag = "SurvDead";
				base.StartCoroutine(Die());
			}
		}
	}

	private static string SqlText(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}

	private IEnumerator Die()
	{
		base.gameObject.GetComponent<Animation>().Stop();
		base.gameObject.GetComponent<Animation>()["SurvDead"].enabled = true;
		base.gameObject.GetComponent<Animation>()["SurvDead"].speed = 0.5f;
		base.gameObject.GetComponent<Animation>().Play("SurvDead");
		GameObject.Find("Main Camera").GetComponent<BattleScript>().deadsurvs.Add(survname);
		GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("DELETE FROM Raidpeople WHERE Name='" + SqlText(survname) + "'");
		GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Raidguns set Owner = '0' where Owner = '" + SqlText(survname) + "'");
		GameObject.Find("Main Camera").GetComponent<BattleScript>().dead++;
		GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Progress set Value='" + GameObject.Find("Main Camera").GetComponent<BattleScript>().dead + "' WHERE Name='Dead'");
		switch (gun)
		{
			case "AK47":
				base.gameObject.GetComponent<BattleAK47>().enabled = false;
				break;
			case "M16":
				base.gameObject.GetComponent<BattleM16>().enabled = false;
				break;
			case "MP5":
				base.gameObject.GetComponent<BattleMP5>().enabled = false;
				break;
			case "Ingram":
				base.gameObject.GetComponent<BattleIngram>().enabled = false;
				break;
			case "DE":
				base.gameObject.GetComponent<BattleDE>().enabled = false;
				break;
			case "Makarov":
				base.gameObject.GetComponent<BattleMakarov>().enabled = false;
				break;
			case "Glock":
				base.gameObject.GetComponent<BattleGlock>().enabled = false;
				break;
			case "Remington":
				base.gameObject.GetComponent<BattleRemington>().enabled = false;
				break;
			case "Dragunov":
				base.gameObject.GetComponent<BattleDragunov>().enabled = false;
				break;
			case "M21":
				base.gameObject.GetComponent<BattleM21>().enabled = false;
				break;
			case "Ithaca":
				base.gameObject.GetComponent<BattleIthaca>().enabled = false;
				break;
			case "Mossberg":
				base.gameObject.GetComponent<BattleMossberg>().enabled = false;
				break;
			case "Winchester":
				base.gameObject.GetComponent<BattleWinchester>().enabled = false;
				break;
		}
		yield return new WaitForSeconds(0.2f);
	}

	public void BulletShot(int bdamage, Collider2D other)
	{
		if (!dead)
		{
			UnityEngine.Object.Instantiate(BloodParticles, base.gameObject.transform.position, BloodParticles.transform.rotation);
			shealth -= bdamage;
			UnityEngine.Object.Destroy(other.gameObject);
		}
	}
}
