/*
 * Tracks an enemy survivor's health, which starts at 40 per level, and takes hits through
 * BulletShot. Update turns a non-positive health into either healing or death. Healing spends the
 * enemy medkits counted in BattleScript.enemymedstext on the "Main Camera" object. Die plays the
 * death animation, records the gun and its level, raises and saves the kill count, and disables
 * the weapon script named by gun.
 */
using UnityEngine;
using System.Collections;

public class EnemySurvScript : MonoBehaviour
{
    public string survname;
    public int shealth = 100;
    public string gun;
    public string gunlvl;
    public int lvl = 1;

    public GameObject BloodParticles;

    /// <summary>
    /// Set once on death; it keeps Update from running death again and makes BulletShot ignore
    /// further hits.
    /// </summary>
    public bool dead;

    void Start()
    {
        // Level 3 starts at 120 health, and each medkit restores the same amount.
        shealth = 40*lvl;
    }

    void Update()
    {
        if (shealth <= 0 && !dead)
        {
            if (GameObject.Find("Main Camera").GetComponent<BattleScript>().enemymedstext.text != "0")
            {
                // Spends one medkit per pass until health is positive: at lvl 2 and -100 health,
                // two medkits give -20 and then 60. If the count reaches "0" first, the enemy dies
                // even though medkits were spent.
                while (shealth <= 0)
                {
                    if (GameObject.Find("Main Camera").GetComponent<BattleScript>().enemymedstext.text != "0")
                    {
                        GameObject.Find("Main Camera").GetComponent<BattleScript>().enemymedstext.text = (int.Parse(GameObject.Find("Main Camera").GetComponent<BattleScript>().enemymedstext.text) - 1).ToString();

                        shealth = shealth + (40*lvl);
                    }
                    else
                    {
						dead = true;
						// The new tag drops the body from FindGameObjectsWithTag("Surv") lookups,
						// such as the weapon scripts' target checks.
						tag = "SurvDead";
						StartCoroutine(Die());

                        break;
                    }
                }
            }
            else
            {
                dead = true;
                tag = "SurvDead";
                StartCoroutine(Die());
            }
        }
    }

    IEnumerator Die()
    {
        gameObject.GetComponent<Animation>().Stop();

        gameObject.GetComponent<Animation>()["EnemyDead"].enabled = true;
        gameObject.GetComponent<Animation>()["EnemyDead"].speed = 0.5f;
        gameObject.GetComponent<Animation>().Play("EnemyDead");

        // The gun name and its level are appended to BattleScript's found lists together.
        GameObject.Find("Main Camera").GetComponent<BattleScript>().foundguns.Add(gun);
        GameObject.Find("Main Camera").GetComponent<BattleScript>().foundgunlvls.Add(gunlvl);

        GameObject.Find("Main Camera").GetComponent<BattleScript>().killed = GameObject.Find("Main Camera").GetComponent<BattleScript>().killed + 1;
        // The incremented kill total is written to the Progress row named Killed.
        GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Progress set Value='" + GameObject.Find("Main Camera").GetComponent<BattleScript>().killed.ToString() + "' WHERE Name='Killed'");

        // Disables the Update of the firing script matching gun. A gun name outside these cases
        // leaves every weapon script enabled.
        switch (gun)
        {
            case "AK47":
                gameObject.GetComponent<EnemyAK47>().enabled = false;
                break;
            case "M16":
                gameObject.GetComponent<EnemyM16>().enabled = false;
                break;
            case "MP5":
                gameObject.GetComponent<EnemyMP5>().enabled = false;
                break;
            case "Ingram":
                gameObject.GetComponent<EnemyIngram>().enabled = false;
                break;
            case "DE":
                gameObject.GetComponent<EnemyDE>().enabled = false;
                break;
            case "Makarov":
                gameObject.GetComponent<EnemyMakarov>().enabled = false;
                break;
            case "Glock":
                gameObject.GetComponent<EnemyGlock>().enabled = false;
                break;
            case "Remington":
                gameObject.GetComponent<EnemyRemington>().enabled = false;
                break;
            case "Dragunov":
                gameObject.GetComponent<EnemyDragunov>().enabled = false;
                break;
            case "M21":
                gameObject.GetComponent<EnemyM21>().enabled = false;
                break;
            case "Ithaca":
                gameObject.GetComponent<EnemyIthaca>().enabled = false;
                break;
            case "Mossberg":
                gameObject.GetComponent<EnemyMossberg>().enabled = false;
                break;
            case "Winchester":
                gameObject.GetComponent<EnemyWinchester>().enabled = false;
                break;
        }

        // The only wait comes after all effects have run, so it delays nothing here.
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Spawns blood, subtracts damage and destroys the striking object. Damage applies immediately,
    /// but death is left to the next Update, which may spend medkits first.
    /// </summary>
    public void BulletShot(int bdamage, Collider2D other)
    {
        if (!dead)
        {
            Instantiate(BloodParticles, gameObject.transform.position, BloodParticles.transform.rotation);

            shealth = shealth - bdamage;

            Destroy(other.gameObject);
        }
    }
}
