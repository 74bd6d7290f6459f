/*
 * Every 2 s, while checkon is set, ends the room through NewRaid.RunAway on the same object once
 * no "Enemy" or no "Surv" tagged object is left.
 */
using UnityEngine;

public class RoomCheck : MonoBehaviour
{

    public bool checkon;
    private float timetocheck;
    private GameObject[] enemies;
    private GameObject[] survs;

    void Update () {
        if (Time.time > timetocheck)
        {
            // The timer advances even while checkon is off, so the first check can come up to 2 s
            // after it is switched on.
            timetocheck = Time.time + 2f;
            if (checkon)
            {
                enemies = GameObject.FindGameObjectsWithTag("Enemy");
                survs = GameObject.FindGameObjectsWithTag("Surv");
                if (enemies.Length == 0 || survs.Length == 0)
                {
                    gameObject.GetComponent<NewRaid>().RunAway();
                }
            }
        }
    }
}
