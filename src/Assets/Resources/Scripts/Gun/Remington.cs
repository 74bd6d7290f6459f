/*
 * Each frame this looks through every object tagged "Enemy" and takes the first whose x is at most
 * distance left of the fire point; enemies to the right also pass this test. At that enemy it
 * fires one bullet trail whenever fireRate has elapsed and a round is left in clip. Emptying clip
 * sets reload, which blocks firing, and after 0.5 s ReloadGun refills clip from the shared
 * "BulletsCount" text. Update clears reload once the reload sound has stopped and clip holds
 * rounds. Start derives range, fire rate, clip size and damage from lvl.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Remington : MonoBehaviour {

    public GameObject[] enemies;

    AudioSource ShotSound;
    Transform firePoint;
    public GameObject BulletTrailPrefab;
    public float fireRate = 2f;
    float timeToFire = 0f;
    public int lvl;
    public int damage = 500;
    public int clipsize = 3;
    public float distance = 100f;
    bool reload = false;
    int clip;

    void Start () {
        firePoint = transform.Find("Gun").Find("FirePoint");

        ShotSound = GetComponent<AudioSource> ();

        // lvl 1 gives Round(301.5) = 302 units of reach; lvl 3 gives 301.5 + 30.15 = 331.65,
        // rounded to 332.
        distance = Mathf.Round(301.5f + (15.075f * (lvl - 1)));
        // Seconds between shots: lvl 1 waits 4 s and lvl 10 waits 2.2 s; from lvl 19, 4 − 3.6
        // drops below 0.5, so the next line holds it at 0.5.
        fireRate = 4f - 0.2f * (lvl - 1);
        if (fireRate < 0.5f) { fireRate = 0.5f; }
        // lvl 1 holds 3 rounds; lvl 5 gives 3.6, rounded to 4.
        clipsize = Mathf.RoundToInt(3f + 0.15f * (lvl - 1));
        // lvl 1 does 74 damage per trail; lvl 11 does 74 + 37 = 111.
        damage = Mathf.RoundToInt(74f + 3.7f * (lvl - 1));
        reload = false;
        clip = clipsize;
    }

    void Update () {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            if (firePoint.position.x - enemies[i].transform.position.x <= distance && reload == false)
            {
                if (Time.time > timeToFire)
                {
                    if (clip > 0)
                    {
                        timeToFire = Time.time + fireRate;
                        if (ShotSound.isPlaying == false)
                        {
                            ShotSound.Play();
                        }
                        // The trail is tilted by a random angle of up to about 2° either way, so
                        // shots spread slightly.
                        GameObject trail = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-2.01f, 2.01f)));
                        trail.GetComponent<MoveTrail>().damage = damage;

                        gameObject.GetComponent<Animation>()["RemingtonShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("RemingtonShooting");

                        // The last round starts the reload at once, so the next shot does not have
                        // to wait for an empty trigger.
                        if (clip == 1)
                        {
                            clip -= 1;
                            reload = true;
                            StartCoroutine(Wait());
                        }
                        else
                        {
                            clip -= 1;
                        }
                    }
                    else
                    {
                        reload = true;
                        StartCoroutine(Wait());
                    }
                }
                // Only the first enemy in range is handled in a frame, and at most one shot is
                // fired per frame.
                break;
            }
            else
            {
                // While reload is set, the range test above always fails, so this runs for every
                // tagged enemy. Reload therefore ends only while at least one enemy exists and
                // after ReloadGun has put rounds into clip.
                if (reload == true && ShotSound.isPlaying == false && clip > 0)
                {
                    ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonShooting");
                    reload = false;
                }
            }
        }
    }

    /// <summary>
    /// Takes a full clip from the text count when it holds that many, or else empties it into clip.
    /// With a count of 0, reload is cleared while clip stays 0. The next in-range Update then
    /// schedules another attempt.
    /// </summary>
    void ReloadGun()
    {
        ShotSound.Stop();
        if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - clipsize).ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonReload");
            gameObject.GetComponent<Animation>()["RemingtonReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("RemingtonReload");
            ShotSound.Play();
        }
        else if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) > 0)
        {
            clip = int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text);
            GameObject.Find("BulletsCount").GetComponent<Text>().text = "0";
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonReload");
            gameObject.GetComponent<Animation>()["RemingtonReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("RemingtonReload");
            ShotSound.Play();
        }
        else
        {
            reload = false;
        }
    }

    /// <summary>
    /// Waits 0.5 s before reloading.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        ReloadGun();
    }
}
