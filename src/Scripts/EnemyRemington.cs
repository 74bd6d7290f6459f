/*
 * Drives an enemy rifle that fires one bullet trail per shot, with the interval, clip size and
 * damage scaled by lvl. It refills its clip from the shared ammo pool held as the number in the
 * "EnemyBulletsCount" UI text. Update fires while reload is false, and the shot that empties the
 * clip sets reload and starts Wait, which calls ReloadGun after half a second. Here each round
 * costs one pool unit and the spread is narrow.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyRemington : MonoBehaviour
{
    public GameObject[] enemies;

    public float fireRate = 2f;
    public int damage = 500;
    public int clipsize = 3;
    AudioSource ShotSound;

    private Transform firePoint;
    public GameObject BulletTrailPrefab;
    public float distance = 100f;

    private float timeToFire;
    public int lvl;
    bool reload;
    int clip;

    // Use this for initialization
    void Start()
    {
        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();

        // The interval starts at 4 s and drops 0.2 s per level; from level 19 (4 - 3.6 = 0.4) it
        // is clamped to 0.5 s.
        fireRate = 4f-(0.2f*(lvl-1));
        if (fireRate < 0.5f) { fireRate = 0.5f; }

        // Level 1 gives 3 rounds and 74 damage; level 21 gives 3 + 3 = 6 rounds and 74 + 74 = 148
        // damage.
        clipsize = (int)Mathf.Round(3+(0.15f*(lvl-1)));
        damage = (int)Mathf.Round(74+(3.7f*(lvl-1)));

        reload = false;
        clip = clipsize;
        // Holds the first shot back one second after spawning.
        timeToFire = Time.time + 1f;
    }

    // Update is called once per frame
    void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Surv");

        // Fires at most once per frame, because the firing branch breaks out, and only while some
        // object tagged "Surv" exists.
        for (int i = 0; i < enemies.Length; i++)
        {
            if (!reload)
            {
                if (Time.time > timeToFire)
                {
                    if (clip > 0)
                    {
                        timeToFire = Time.time + fireRate;

                        if (!ShotSound.isPlaying)
                            ShotSound.Play();

                        // One trail with a random tilt within about ±2 degrees, carrying the
                        // damage that EnemyMoveTrail applies on its hit.
                        GameObject bullet = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-2.01f,2.01f)));
                        bullet.GetComponent<EnemyMoveTrail>().damage = damage;

						gameObject.GetComponent<Animation>()["ERemingtonShooting"].enabled = true;
						gameObject.GetComponent<Animation>().Play("ERemingtonShooting");

                        // Emptying the clip on this shot starts the reload immediately.
                        if (clip != 1)
                            clip--;
                        else
                        {
                            clip--;

                            reload = true;
                            StartCoroutine(Wait());
                        }
                    }
                    else
                    {
                        reload = true;
                        StartCoroutine(Wait());
                    }
                }
                break;
            }
            else
            {
                if (reload)
                {
                    // clip stays 0 until ReloadGun refills it, so reload is only cleared after a
                    // refill, once the reload sound has finished.
                    if (!ShotSound.isPlaying && clip > 0)
                    {
                        ShotSound.clip = (AudioClip)Resources.Load("GunSounds/RemingtonShooting", typeof(AudioClip));
                        reload = false;
                    }
                }
            }
        }
    }

    private void ReloadGun()
    {
        ShotSound.Stop();

        // One pool unit per round, so a full refill of 3 rounds costs 3.
        if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - clipsize).ToString();

            clip = clipsize;

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/RemingtonReload", typeof(AudioClip));
			gameObject.GetComponent<Animation>()["ERemingtonReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("ERemingtonReload");
            ShotSound.Play();
        }
        else
        {
            // With an empty pool reload is cleared and the clip stays 0, so Update restarts Wait
            // on the next due shot.
            if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) > 0)
            {
                // A short pool goes straight into the clip and the pool drops to 0: 2 left gives a
                // clip of 2.
                clip = int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text);
                GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)).ToString();
    
                ShotSound.clip = (AudioClip)Resources.Load("GunSounds/RemingtonReload", typeof(AudioClip));
                gameObject.GetComponent<Animation>()["ERemingtonReload"].enabled = true;
                gameObject.GetComponent<Animation>().Play("ERemingtonReload");
                ShotSound.Play();
            }
            else
                reload = false;
        }
    }

    /// <summary>
    /// Half-second delay between emptying the clip and refilling it, during which reload blocks
    /// firing.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);

        ReloadGun();
    }
}
