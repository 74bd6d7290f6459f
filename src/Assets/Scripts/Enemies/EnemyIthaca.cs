/*
 * Drives an enemy shotgun that fires a spread of eight trail projectiles whenever its cooldown has
 * passed, its clip holds a round and at least one object tagged "Surv" exists. Start sets the
 * level-scaled fire interval, clip size and damage once. Emptying the clip sets reload and starts
 * Wait, which half a second later calls ReloadGun. ReloadGun refills the clip from a shared ammo
 * count kept as the text of the "EnemyBulletsCount" UI label. Reload stays set until the reload
 * sound finishes; Update then restores the shooting sound and firing resumes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnemyIthaca : MonoBehaviour
{
    public GameObject[] enemies;
    [SerializeField] private AudioSource ShotSound;
    [SerializeField] private Transform firePoint;
    [SerializeField] public GameObject BulletTrailPrefab;
    public float fireRate = 2f; //частота стрельбы
    /// <summary>
    /// Absolute Time.time after which the next shot may fire; Start sets it one second ahead and
    /// each shot moves it forward by fireRate.
    /// </summary>
    private float timeToFire; //период времени для перезарядки
    public int damage = 50;
    public int clipsize = 4; //кол-во в обойме
    public int lvl;
    public float distance = 100;

    /// <summary>
    /// True from the moment the clip empties until the reload sound has stopped; while it is set,
    /// Update fires nothing.
    /// </summary>
    private bool reload;
    /// <summary>
    /// Rounds left in the current clip; only ReloadGun refills it.
    /// </summary>
    private int clip;

    // Use this for initialization
    private void Start()
    {
        // Expects a child "Gun" that has its own child "FirePoint"; every pellet spawns at that
        // point.
        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();
        // The interval shrinks by 0.1 s per level and is floored at 0.5 s, e.g. lvl 1 gives 2 s,
        // lvl 11 gives 1 s, lvl 16 and above give 0.5 s.
        fireRate = 2f - 0.1f*(lvl-1);
        if (fireRate<0.5f)
        {
            fireRate = 0.5f;
        }
        // e.g. lvl 1 gives 4 rounds and lvl 4 gives round(4.6) = 5.
        clipsize = Mathf.RoundToInt(4f + 0.2f * (lvl - 1));
        // e.g. lvl 1 gives 18 damage per pellet and lvl 11 gives 27.
        damage = Mathf.RoundToInt(18f + 0.90000004f*(lvl - 1));
        reload = false;
        clip = clipsize;
        // Holds the first shot back for one second after Start.
        timeToFire = Time.time + 1f;
    }

    // Update is called once per frame
    private void Update()
    {
        // The search runs again every frame; with no Surv-tagged object the loop body never runs,
        // so the enemy neither fires nor clears reload here.
        enemies = GameObject.FindGameObjectsWithTag("Surv");
        // The loop element is not read; the body runs only while some target exists. Every entry
        // into the firing branch ends in break, so at most one shot is fired per frame.
        foreach (GameObject enemy in enemies)
        {
            if (reload == false)
            {
                // The else below pairs with the clip check, so it runs only when the cooldown has
                // passed and the clip is empty.
                if (Time.time > timeToFire)
                    if (clip > 0)
                    {
                        timeToFire = Time.time + fireRate;
                        // The sound starts only when the source is silent, so a new shot does not
                        // restart a sound that is still playing.
                        if (ShotSound.isPlaying == false)
                        {
                            ShotSound.Play();
                        }
                        // Each of the eight pellets gets its own random tilt of about ±5 degrees
                        // around the z axis, and all carry the same damage.
                        GameObject BulletTrails = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        BulletTrails.GetComponent<EnemyMoveTrail>().damage = damage;

                        GameObject BulletTrails1 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        BulletTrails1.GetComponent<EnemyMoveTrail>().damage = damage;

                        GameObject BulletTrails2 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        BulletTrails2.GetComponent<EnemyMoveTrail>().damage = damage;

                        GameObject BulletTrails3 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        BulletTrails3.GetComponent<EnemyMoveTrail>().damage = damage;

                        GameObject BulletTrails4 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        BulletTrails4.GetComponent<EnemyMoveTrail>().damage = damage;

                        GameObject BulletTrails5 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        BulletTrails5.GetComponent<EnemyMoveTrail>().damage = damage;

                        GameObject BulletTrails6 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        BulletTrails6.GetComponent<EnemyMoveTrail>().damage = damage;

                        GameObject BulletTrails7 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        BulletTrails7.GetComponent<EnemyMoveTrail>().damage = damage;

                        gameObject.GetComponent<Animation>()["EIthacaShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("EIthacaShooting");
                        // The shot that takes clip from 1 to 0 starts the reload at once rather
                        // than waiting for the next cooldown.
                        if (clip != 1)
                        {
                            clip = clip - 1;
                        }
                        else
                        {
                            clip = clip - 1;
                            reload = true;
                            StartCoroutine(Wait());
                        }
                    }
                    else
                    {
                        // Reached with clip at 0 after ReloadGun found fewer than 4 units and
                        // cleared reload. timeToFire is not advanced, so the reload is retried
                        // about every half second until ammo appears.
                        reload = true;
                        StartCoroutine(Wait());
                    }
                // Ends the loop after the first target whenever reload is false, whether or not a
                // shot was fired.
                break;
            }
            else if ((reload == true) & (ShotSound.isPlaying == false) & (clip > 0))
            {
                // ReloadGun swapped the source to the reload clip. Once that clip has ended and
                // rounds are loaded, the shooting clip is put back before reload is cleared, so
                // the next shot plays the right sound.
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/IthacaShooting");
                reload = false;
            }
        }
    }

    /// <summary>
    /// Ammo is charged at four label units per clip round. With fewer than 4 units left, the final
    /// else only clears reload and leaves clip at 0.
    /// </summary>
    private void ReloadGun()
    {
        // Stops whatever is playing, including the last shot, before the reload clip is loaded.
        ShotSound.Stop();
        // A full refill costs clipsize * 4; e.g. clipsize 4 with a count of 100 leaves 84 and clip
        // 4. int.Parse throws if the label text is not an integer.
        if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) >= (clipsize * 4))
        {
            GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text =
                (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - (clipsize * 4)).
                    ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/IthacaReload");
            gameObject.GetComponent<Animation>()["EIthacaReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("EIthacaReload");
            // Update keeps reload set until this sound ends, so the reload lasts as long as the
            // clip does.
            ShotSound.Play();
        }
        else if (Mathf.RoundToInt(int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)/4) > 0)
        {
            // Partial refill when the count is at least 4 but below clipsize * 4 (count / 4 is
            // integer division, so it is 0 below 4). The clip becomes count / 4 rounded up and the
            // label drops to 0; e.g. a count of 10 gives clip 3.
            clip = Mathf.CeilToInt(int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) / 4f);
            GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text =
                (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) -
                 int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)).ToString();
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/IthacaReload");
            gameObject.GetComponent<Animation>()["EIthacaReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("EIthacaReload");
            ShotSound.Play();
        }
            
            else reload = false;
    }

    /// <summary>
    /// Reload is already true while this waits, so Update fires nothing during the half-second
    /// delay.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        ReloadGun();
    }
}
