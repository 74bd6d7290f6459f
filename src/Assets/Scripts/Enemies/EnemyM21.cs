/*
 * Drives an enemy marksman rifle that fires one trail projectile per shot on a level-scaled
 * interval while some object tagged "Surv" exists and its clip holds rounds. Start sets the
 * interval, clip size and damage from lvl. Emptying the clip sets reload and starts Wait, which
 * half a second later calls ReloadGun to refill from the shared count in the "EnemyBulletsCount"
 * label. Update keeps reload set until the reload sound ends and rounds are loaded, then restores
 * the shooting clip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnemyM21 : MonoBehaviour
{
    public GameObject[] enemies;
    [SerializeField] private AudioSource ShotSound;
    [SerializeField] private Transform firePoint;
    [SerializeField] public GameObject BulletTrailPrefab;
    public float fireRate = 2f; //частота стрельбы
    /// <summary>
    /// Absolute Time.time of the next allowed shot, advanced by fireRate on each shot.
    /// </summary>
    private float timeToFire; //период времени для перезарядки
    public int damage = 500;
    public int clipsize = 20;
    public int lvl;
    public float distance = 100;

    private bool reload;
    private int clip;

    // Use this for initialization
    private void Start()
    {
        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();
        // The interval drops by 0.2 s per level and is floored at 0.5 s, e.g. lvl 1 gives 4 s, lvl
        // 11 gives 2 s, and lvl 19 would give 0.4 s, so it becomes 0.5 s.
        fireRate = 4f - 0.2f*(lvl-1);
        if (fireRate < 0.5f)
        {
            fireRate = 0.5f;
        }
        // The clip holds 19 + lvl rounds; damage is 65 at lvl 1 and 78 at lvl 5.
        clipsize = Mathf.RoundToInt(20f + 1f * (lvl - 1));
        damage = Mathf.RoundToInt(65f + 3.25f*(lvl - 1));
        reload = false;
        clip = clipsize;
        // The first shot comes no sooner than one second after Start.
        timeToFire = Time.time + 1f;
    }

    // Update is called once per frame
    private void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Surv");
        // The element is not read; the body only needs one target to exist, and the break below
        // limits firing to at most one shot per frame.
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
                        if (ShotSound.isPlaying == false)
                        {
                            ShotSound.Play();
                        }
                        // Random tilt of about ±2 degrees around the z axis.
                        GameObject BulletTrails = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-2.01f, 2.01f)));
                        BulletTrails.GetComponent<EnemyMoveTrail>().damage = damage;

                        gameObject.GetComponent<Animation>()["EM21Shooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("EM21Shooting");

                        if (clip != 1)
                        {
                            clip = clip - 1;
                        }
                        else
                        {
                            clip = clip - 1;
                            reload = true;
                            // The clip just emptied; reload stays true during Wait, so no shot is
                            // attempted.
                            StartCoroutine(Wait());
                        }
                    }
                    else
                    {
                        // Clip is 0 after ReloadGun found an empty count. timeToFire is not
                        // advanced, so a new Wait starts about every half second until ammo
                        // appears.
                        reload = true;
                        StartCoroutine(Wait());
                    }
                break;
            }
            else if ((reload == true) & (ShotSound.isPlaying == false) & (clip > 0))
            {
                // The clip > 0 test keeps this from clearing reload before ReloadGun has loaded
                // rounds.
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/M21Shooting");
                reload = false;
            }
        }
    }

    /// <summary>
    /// Refills from the label at one unit per round.
    /// </summary>
    private void ReloadGun()
    {
        ShotSound.Stop();
        // Full refill, e.g. clipsize 20 with a count of 50 leaves 30 and clip 20. int.Parse throws
        // if the label text is not an integer.
        if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text =
                (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - clipsize).
                    ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/M21Reload");
            gameObject.GetComponent<Animation>()["EM21Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("EM21Reload");
            // Update waits for this sound to end before clearing reload.
            ShotSound.Play();
        }
        else if (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) > 0)
        {
            // The whole remainder goes into the clip and the label drops to 0; e.g. a count of 7
            // gives clip 7.
            clip = int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text);
            GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text =
                (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) -
                 int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)).ToString();
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/M21Reload");
            gameObject.GetComponent<Animation>()["EM21Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("EM21Reload");
            ShotSound.Play();
        }
        
            else reload = false;
    }

    /// <summary>
    /// Delays ReloadGun by half a second after the clip empties.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        ReloadGun();
    }
}
