/*
 * Polls the battle outcome. When checkon is set, it counts Enemy and Surv tagged objects and reads
 * both bullet counters, then calls BattleScript.ShowResults with win, lose or draw.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleCheck : MonoBehaviour
{

    public bool checkon;
    private float timetocheck;
    private GameObject[] enemies;
    private GameObject[] survs;
    public Text ebullets;
    public Text mybullets;

    /// <summary>
    /// timetocheck is set only while Time.time has not passed it, so once passed the checks run
    /// every frame.
    /// </summary>
    void Update () {
	    if (Time.time > timetocheck)
        {
            if (checkon)
            {
                enemies = GameObject.FindGameObjectsWithTag("Enemy");
                survs = GameObject.FindGameObjectsWithTag("Surv");
                // The three tests are independent, so one frame can report more than one result.
                if(enemies.Length == 0)
                {
                    gameObject.GetComponent<BattleScript>().ShowResults("win");
                }

                if (survs.Length == 0)
                {
                    gameObject.GetComponent<BattleScript>().ShowResults("lose");
                }

                if(ebullets.text == "0" && mybullets.text == "0")
                {
                    gameObject.GetComponent<BattleScript>().ShowResults("draw");
                }
            }
        }
        else
        {
            timetocheck = Time.time + 2f;
        }
	}
}
