/*
 * Runs a weapon that fires single shots. Start scales range, fire interval, clip size and damage
 * with lvl. Each frame, Update scans objects tagged Enemy and fires one bullet trail at the first
 * one in range when the interval has elapsed and the clip has rounds. Emptying the clip sets
 * reload and calls ReloadGun directly. ReloadGun draws rounds from the integer displayed in the
 * RaidBulletsCount text and plays the reload sound. Update clears reload when that sound stops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RaidMakarov : MonoBehaviour {

    public GameObject[] enemies;

    public float fireRate = 1f;
    public int damage = 50;
    public int clipsize = 8;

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
        // For example, lvl 5 gives range round(42.6) = 43, interval 0.8 s, clip round(9.6) = 10
        // and damage round(33.6) = 34.
        distance = Mathf.Round(35.5f + 1.775f * (lvl - 1));

        fireRate = 1f - 0.05f * (lvl - 1);
        // The interval shrinks 0.05 s per level and stays at 0.5 s from lvl 11 upward.
        if (fireRate<0.5f){
            fireRate = 0.5f;
        }

        clipsize = Mathf.RoundToInt(8f + 0.4f * (lvl - 1));
        damage = Mathf.RoundToInt(28 + 1.4f * (lvl - 1));

        reload = false;
        clip = clipsize;
    }

    // Update is called once per frame
    void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

        for (int i = 0; i < enemies.Length; i++)
        {
            // Only x is compared. Reload blocks every enemy from qualifying.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance && !reload)
            {
                if (Time.time > timeToFire)
                {
                    if (clip>0){
                    // The next shot is allowed once Time.time passes this mark.
                    timeToFire = Time.time + fireRate;

                    if (!ShotSound.isPlaying){
                        ShotSound.Play();
                    }

                    // One trail per shot, tilted a random angle within about ±2 degrees and
                    // carrying damage.
                    GameObject clone = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0,0,Random.Range(-2.01f, 2.01f)));
                    clone.GetComponent<MoveTrail>().damage = damage;
                    gameObject.GetComponent<Animation>()["MakarovShooting"].enabled = true;
                    gameObject.GetComponent<Animation>().Play("MakarovShooting");
                        StartCoroutine(GunLight());

                        // The last round starts ReloadGun at once, with no delay.
                        if (clip!=1){
                            clip = clip - 1;
                        }else{
                            clip = clip - 1;
                            reload = true;
                            ReloadGun();
                        }
                    }else{
                        reload = true;
                        ReloadGun();
                    }
                }
                // Only the first in-range enemy is engaged per frame.
                break;
            }
            else
            {
                // When the reload sound ends, the shooting clip is restored and reload is cleared.
                // Clip is not checked here.
                if (reload && !ShotSound.isPlaying)
                {
                    ShotSound.clip = (AudioClip)Resources.Load("GunSounds/MakarovShooting");
                    reload = false;
                }
            }
        }

    }

    void ReloadGun()
    {
        ShotSound.Stop();
        // The shared ammo text must parse as an integer. A full clip costs clipsize.
        if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - clipsize).ToString();

            clip = clipsize;

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/MakarovReload");
            gameObject.GetComponent<Animation>()["MakarovReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("MakarovReload");

            ShotSound.Play();
        }
        else if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) > 0)
        {
            // Partial reload: the clip takes every remaining round. For example, 5 left with
            // clipsize 8 gives clip 5 and a count of 0.
            clip = int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text);
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text)).ToString();

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/MakarovReload");
            gameObject.GetComponent<Animation>()["MakarovReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("MakarovReload");

            ShotSound.Play();
        }
        else
        {
            // An empty pool clears reload with clip at 0, so each later in-range frame calls
            // ReloadGun again.
            reload = false;
        }
    }

    /// <summary>
    /// Both lights flash for 0.02 s per shot.
    /// </summary>
    IEnumerator GunLight()
    {
        pointlight.enabled = true;
        spotlight.enabled = true;
        yield return new WaitForSeconds(.02f);
        pointlight.enabled = false;
        spotlight.enabled = false;
    }
}
