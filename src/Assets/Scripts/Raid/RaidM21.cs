/*
 * Runs a slow-firing, long-range weapon. Start scales range, fire interval, clip size and damage
 * with lvl. Each frame, Update fires one bullet trail at the first enemy tagged Enemy that is in
 * range, once the interval has passed and the clip has rounds. An empty clip sets reload and
 * starts Wait, which calls ReloadGun after half a second. ReloadGun takes rounds from the integer
 * shown in the RaidBulletsCount text. Update clears reload when the reload sound ends and the clip
 * holds rounds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RaidM21 : MonoBehaviour {

    public GameObject[] enemies;

    public float fireRate = 2f;
    public int damage = 500;
    public int clipsize = 20;

    public float distance = 100f;


    AudioSource ShotSound;

    Transform firePoint;

    public GameObject BulletTrailPrefab;

    float timeToFire;

    public int lvl;

    public Light pointlight;
    public Light spotlight;

    bool reload;
    int clip;

    void Start()
    {
        pointlight.enabled = false;
        spotlight.enabled = false;

        firePoint = transform.Find("Gun").Find("FirePoint");

        ShotSound = GetComponent<AudioSource>();
        // For example, lvl 5 gives range round(356.4) = 356, interval 3.2 s, clip 24 and damage
        // 78.
        distance = Mathf.Round(297 + 14.85f * (lvl - 1));

        fireRate = 4f - 0.2f * (lvl - 1);
        // The interval drops 0.2 s per level and is held at 0.5 s from lvl 19 on.
        if (fireRate<0.5f){
            fireRate = 0.5f;
        }

        clipsize = Mathf.RoundToInt(20f + 1f * (lvl - 1));
        damage = Mathf.RoundToInt(65 + 3.25f * (lvl - 1));

        reload = false;
        clip = clipsize;
    }

    // Update is called once per frame
    void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

        for (int i = 0; i < enemies.Length; i++)
        {
            // Only x is compared: the fire point's x minus the enemy's x must be at most distance.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance && !reload)
            {
                if (Time.time > timeToFire)
                {
                    if (clip>0){
                    timeToFire = Time.time + fireRate;

                    if (!ShotSound.isPlaying){
                        ShotSound.Play();
                    }

                    // One trail per shot, tilted a random angle within about ±2 degrees.
                    GameObject clone = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0,0,Random.Range(-2.01f, 2.01f)));
                    clone.GetComponent<MoveTrail>().damage = damage;
                    gameObject.GetComponent<Animation>()["M21Shooting"].enabled = true;
                    gameObject.GetComponent<Animation>().Play("M21Shooting");
                        StartCoroutine(GunLight());

                        // The last round sets reload and starts the delayed reload.
                        if (clip!=1){
                            clip = clip - 1;
                        }else{
                            clip = clip - 1;
                            reload = true;
                            StartCoroutine(Wait());
                        }
                    }else{
                        reload = true;
                        StartCoroutine(Wait());
                    }
                }
                // Stops at the first in-range enemy, so at most one shot fires per frame.
                break;
            }
            else
            {
                // Requiring clip > 0 keeps reload set after a failed refill. An empty gun
                // therefore stays paused until ReloadGun puts rounds in.
                if (reload && !ShotSound.isPlaying && clip > 0)
                {
                    ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M21Shooting");
                    reload = false;
                }
            }
        }

    }

    void ReloadGun()
    {
        ShotSound.Stop();
        // The ammo count must parse as an integer. A full refill costs clipsize.
        if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - clipsize).ToString();

            clip = clipsize;

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M21Reload");
            gameObject.GetComponent<Animation>()["M21Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("M21Reload");

            ShotSound.Play();
        }
        else if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) > 0)
        {
            // Partial refill: the clip takes everything left. For example, 7 left gives clip 7 and
            // a count of 0.
            clip = int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text);
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text)).ToString();

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M21Reload");
            gameObject.GetComponent<Animation>()["M21Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("M21Reload");

            ShotSound.Play();
        }
        else
        {
            // Nothing left: reload is cleared while clip stays 0. The next in-range frame then
            // sets reload and starts another Wait.
            reload = false;
        }
    }

    /// <summary>
    /// The half-second delay before ReloadGun lets the shooting animation and sound run first.
    /// </summary>
    IEnumerator Wait() {
        yield return new WaitForSeconds(.5f);
        ReloadGun();
    }

    IEnumerator GunLight()
    {
        pointlight.enabled = true;
        spotlight.enabled = true;
        yield return new WaitForSeconds(.02f);
        pointlight.enabled = false;
        spotlight.enabled = false;
    }
}
