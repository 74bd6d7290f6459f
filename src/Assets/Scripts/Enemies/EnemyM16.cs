/*
 * Drives an enemy automatic rifle that fires one trail projectile per shot, at most every 0.1 s,
 * while some object tagged "Surv" exists and its clip holds rounds. Start scales clip size and
 * damage by lvl. When the clip empties, ReloadGun runs in the same frame and refills the clip from
 * the shared count in the "EnemyBulletsCount" label, then plays the reload sound. Update keeps
 * reload set until that sound ends, then restores the shooting clip and firing resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyM16 : MonoBehaviour
{
    public GameObject[] enemies;
    [SerializeField] private AudioSource ShotSound;
    [SerializeField] private Transform firePoint;
    [SerializeField] public GameObject BulletTrailPrefab;
    public float fireRate = 0.1f; //частота стрельбы
    /// <summary>
    /// Absolute Time.time of the next allowed shot, advanced by fireRate on each shot.
    /// </summary>
    private float timeToFire; //период времени для перезарядки
    public int damage = 50;
    public int clipsize = 30; //кол-во в обойме
    public int lvl;
    public float distance = 100;

    private bool reload;
    private int clip;

    // Use this for initialization
    private void Start()
    {
        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();
        fireRate = 0.1f;
        // e.g. lvl 1 gives 30 rounds and 46 damage, and lvl 3 gives 33 rounds and round(50.6) = 51
        // damage.
        clipsize = Mathf.RoundToInt(30f + 1.5f * (lvl - 1));
        damage = Mathf.RoundToInt(46f + 2.3f * (lvl - 1));
        reload = false;
        clip = clipsize;
        // The first shot comes no sooner than one second after Start.
        timeToFire = Time.time + 1f;
    }

    // Update is called once per frame
    private void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Surv");
        // The element is not read; the body only needs one target to exist. Every entry into the
        // firing branch ends in break, so at most one shot is fired per frame.
        foreach (GameObject enemy in enemies)
        {

            if (reload == false)
            {
                // The else below pairs with the clip check, not with the time check.
                if (Time.time > timeToFire)
                    if (clip > 0)
                    {
                        timeToFire = Time.time + fireRate;
                        // With a 0.1 s interval the sound is started only when silent, so it plays
                        // on rather than restarting on every shot.
                        if (ShotSound.isPlaying == false)
                        {
                            ShotSound.Play();
                        }
                        // Random tilt of about ±2 degrees around the z axis.
                        GameObject BulletTrails = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-2.01f, 2.01f)));
                        BulletTrails.GetComponent<EnemyMoveTrail>().damage = damage;

                        gameObject.GetComponent<Animation>()["EM16Shooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("EM16Shooting");

                        // Firing the last round starts the reload in the same frame.
                        if (clip != 1) {
                            clip = clip - 1;
                        } else
                        {
                            clip = clip - 1;
                            reload = true;
                            ReloadGun();
                        }
                    }
                    else
                    {
                        // Clip is already 0 here after ReloadGun found an empty count. timeToFire
                        // is not advanced, so ReloadGun is retried every frame until the count is
                        // above zero.
                        reload = true;
                        ReloadGun();
                    }
                break;
            }
            else if ((ShotSound.isPlaying == true) & (reload == false))
            {
                ShotSound.Stop();
            }
            else if ((reload == true) & (ShotSound.isPlaying == false))
            {
                // Runs once the reload sound has ended. ReloadGun leaves reload set only when it
                // loaded rounds, so clip is positive here.
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/M16Shooting");
                reload = false;

            }


        }
    }

    /// <summary>
    /// Refills from the label at one unit per round; the count is re-read through GameObject.Find
    /// on each access.
    /// </summary>
    private void ReloadGun()
    {
        ShotSound.Stop();
        // Full refill, e.g. clipsize 30 with a count of 100 leaves 70 and clip 30. int.Parse
        // throws if the label text is not an integer.
        if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text =
                (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - clipsize).
                    ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/M16Reload");
            gameObject.GetComponent<Animation>()["EM16Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("EM16Reload");
            ShotSound.Play();
        }
        else if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) > 0)
        {
            // The whole remainder goes into the clip and the label drops to 0; e.g. a count of 12
            // gives clip 12.
            clip = int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text);
            GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text =
                (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) -
                 int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)).ToString();
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/M16Reload");
            gameObject.GetComponent<Animation>()["EM16Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("EM16Reload");
            ShotSound.Play();
        }
        else
        {
            // Nothing left, so reload is cleared with clip at 0, which sends the next Update back
            // here.
            reload = false;
        }
    }
}
