/*
 * Every 2 s spawns one zombie at spawnpoint until zcount reaches maxamount. It then disables
 * itself and enables DaysTimer on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spawn : MonoBehaviour
{
    public GameObject zombie;

    public Transform spawnpoint;

    public Slider waveslider;

    public int zcount;

    public int maxamount;

    public int zhealth;

    float spawnrate = 2f;

    float timetospawn;

    // Update is called once per frame
    void Update()
    {
        if (Time.time > timetospawn)
        {
            timetospawn = Time.time + spawnrate;
            // The slider's range is set on the first tick of a wave, before any zombie exists.
            if (zcount == 0)
            {
                waveslider.maxValue = maxamount;
            }

            if (zcount < maxamount)
            {
                // The health is written on the prefab, so the copy made on the next line carries
                // it.
                zombie.GetComponent<Move>().zhealth = zhealth;
                Instantiate(zombie, spawnpoint.position, spawnpoint.rotation);
                zcount++;
            }

            // Placed after the increment so the tick that spawns the last zombie also ends the
            // wave; maxamount 0 ends it on the first tick with no spawn.
            if (zcount >= maxamount)
            {
                enabled = false;
                GetComponent<DaysTimer>().enabled = true;
            }
        }
    }
}
