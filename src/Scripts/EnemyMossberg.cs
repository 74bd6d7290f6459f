/*
 * Drives an enemy shotgun. Each firing cycle spawns nine spread bullet trails that carry a
 * level-scaled damage and counts down a clip, which is refilled from a shared ammo pool stored as
 * the number shown in the "EnemyBulletsCount" UI text. Start derives the fire interval, clip size
 * and damage from lvl and holds off the first shot. Update fires only while reload is false and
 * some object tagged "Surv" exists. The shot that empties the clip sets reload and starts Wait,
 * which calls ReloadGun half a second later. ReloadGun refills the clip and plays the reload
 * sound, and Update clears reload once that sound stops with rounds in the clip.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyMossberg : MonoBehaviour
{
    /// <summary>
    /// Refreshed every frame by Update; its length only decides whether the firing loop body runs
    /// at all.
    /// </summary>
    public GameObject[] enemies;

    public float fireRate = 2f;
    public int damage = 50;
    public int clipsize = 9;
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

        // The interval shrinks 0.1 s per level above 1 and is clamped to 0.5 s: level 1 gives 2 s,
        // level 16 gives 0.5 s, and higher levels stay at 0.5 s.
        fireRate = 2f-(0.1f*(lvl-1));
        if (fireRate < 0.5f) { fireRate = 0.5f; }

        // Level 1 gives 9 rounds and 42 damage. Level 11 gives 9 + 4.5 = 13.5 rounds, which
        // Mathf.Round takes to 14, and 42 + 21 = 63 damage.
        clipsize = (int)Mathf.Round(9+(0.45f*(lvl-1)));
        damage = (int)Mathf.Round(42+(2.1f*(lvl-1)));

        reload = false;
        clip = clipsize;
        // Holds the first shot back one second after spawning.
        timeToFire = Time.time + 1f;
    }

    // Update is called once per frame
    void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Surv");

        // The firing branch ends with break, so at most one volley is fired per frame, however
        // many targets exist.
        for (int i = 0; i < enemies.Length; i++)
        {
            if (!reload)
            {
                if (Time.time > timeToFire)
                {
                    if (clip > 0)
                    {
                        // Stamping the next allowed time before spawning keeps later frames from
                        // firing again within fireRate seconds.
                        timeToFire = Time.time + fireRate;

                        if (!ShotSound.isPlaying)
                            ShotSound.Play();

                        // Nine trails leave the fire point, each tilted by its own random angle
                        // within about ±5 degrees around Z. Each carries the current damage, which
                        // EnemyMoveTrail applies on a hit.
                        GameObject bullet = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet.GetComponent<EnemyMoveTrail>().damage = damage;
                        GameObject bullet2 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet2.GetComponent<EnemyMoveTrail>().damage = damage;
                        GameObject bullet3 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet3.GetComponent<EnemyMoveTrail>().damage = damage;
                        GameObject bullet4 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet4.GetComponent<EnemyMoveTrail>().damage = damage;
                        GameObject bullet5 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet5.GetComponent<EnemyMoveTrail>().damage = damage;
                        GameObject bullet6 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet6.GetComponent<EnemyMoveTrail>().damage = damage;
                        GameObject bullet7 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet7.GetComponent<EnemyMoveTrail>().damage = damage;
                        GameObject bullet8 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet8.GetComponent<EnemyMoveTrail>().damage = damage;
                        GameObject bullet9 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f,5.01f)));
                        bullet9.GetComponent<EnemyMoveTrail>().damage = damage;

                        gameObject.GetComponent<Animation>()["EMossbergShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("EMossbergShooting");

                        // The shot that takes the clip from 1 to 0 starts the reload at once,
                        // without waiting for the next interval.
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
                        // Reached when the clip is already empty, for example after ReloadGun
                        // found no ammo and cleared reload; this retries the reload every half
                        // second.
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
                    // Before ReloadGun runs, clip is still 0, so reload stays set through the Wait
                    // delay. After a refill, this waits for the reload sound to end and then swaps
                    // the shooting sound back in.
                    if (!ShotSound.isPlaying && clip > 0)
                    {
                        ShotSound.clip = (AudioClip)Resources.Load("GunSounds/MossbergShooting", typeof(AudioClip));
                        reload = false;
                    }
                }
            }
        }
    }

    private void ReloadGun()
    {
        // Stops any shot sound still playing before the audio clip is swapped.
        ShotSound.Stop();

        // Each round of clip costs four units of the shared pool, so with clipsize 9 a full refill
        // needs 36.
        if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) >= (clipsize*4))
        {
            GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - (clipsize*4)).ToString();

            clip = clipsize;

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/MossbergReload", typeof(AudioClip));
            gameObject.GetComponent<Animation>()["EMossbergReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("EMossbergReload");
            ShotSound.Play();
        }
        else
        {
            // With an empty pool nothing is refilled and reload is cleared, so the clip stays at 0
            // and Update keeps retrying.
            if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) > 0)
            {
                // A partial refill converts what is left at four units per round, rounding up, and
                // empties the pool: 10 left gives ceil(2.5) = 3 rounds and a pool of 0.
                clip = Mathf.CeilToInt(int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)/4f);
                GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)).ToString();
    
                ShotSound.clip = (AudioClip)Resources.Load("GunSounds/MossbergReload", typeof(AudioClip));
                gameObject.GetComponent<Animation>()["EMossbergReload"].enabled = true;
                gameObject.GetComponent<Animation>().Play("EMossbergReload");
                ShotSound.Play();
            }
            else
                reload = false;
        }
    }

    /// <summary>
    /// Delays the refill by 0.5 s after the clip runs out; reload stays true meanwhile and blocks
    /// further shots.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);

        ReloadGun();
    }
}
