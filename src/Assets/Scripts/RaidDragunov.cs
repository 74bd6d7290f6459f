/*
 * Shoots at Enemy-tagged objects on a long cooldown, with range, cooldown, clip and damage all
 * computed from lvl in Start. Update finds the first enemy in range, fires one bullet trail when
 * the cooldown has passed, and spends a round. Emptying the clip sets reload and starts Wait,
 * which calls ReloadGun after a 0.5 s delay. ReloadGun refills the clip from the reserve held in
 * the RaidBulletsCount text, and Update clears reload only once the clip holds rounds and the
 * reload sound has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaidDragunov : MonoBehaviour {
    public GameObject[] enemies;
    private AudioSource ShotSound;
    private Transform firePoint;
    public GameObject BulletTrailPrefab;
    public float fireRate = 2f;
    private float timeToFire;
    public int lvl;
    public Light pointlight;
    public Light spotlight;
    public int damage = 500;
    public int clipsize = 6;
    public float distance = 100f; // 100f
    /// <summary>
    /// Stays set through Wait's delay and the reload sound, and blocks any shot meanwhile.
    /// </summary>
    private bool reload;
    private int clip;

    void Start() {
        pointlight.enabled = false;
        spotlight.enabled = false;

        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();

        // Example lvl 3: distance Round(452.1)=452, fireRate 3.6, clipsize 11, damage
        // RoundToInt(69.3)=69. Inspector values for these fields are replaced.
        distance = Mathf.Round(411f + 20.550001f * (lvl - 1));
        fireRate = 4f - 0.2f * (lvl - 1);
        // The floor is first reached at lvl 19, where 4 - 3.6 = 0.4 is raised to 0.5; at lvl 18
        // the cooldown is 0.6.
        if (fireRate < 0.5f) {
            fireRate = 0.5f;
        }
        clipsize = Mathf.RoundToInt(10f + 0.5f * (lvl - 1));
        damage = Mathf.RoundToInt(63f + 3.15f * (lvl - 1));
        reload = false;
        clip = clipsize;
    }

    void Update() {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

        for (int i = 0; i < enemies.Length; i++) {
            // The test uses the signed difference, so any enemy with a larger x than the fire
            // point passes however far away it is.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance & !reload) {
                if (Time.time > timeToFire) {
                    if (clip > 0) {
                        timeToFire = Time.time + fireRate;
                        if (!ShotSound.isPlaying) {
                            ShotSound.Play();
                        }
                        GameObject BulletTrail = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-2.01f, 2.01f)));
                        BulletTrail.GetComponent<MoveTrail>().damage = damage;
                        gameObject.GetComponent<Animation>()["DragunovShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("DragunovShooting");
                        StartCoroutine(GunLight());
                        if (clip != 1) {
                            clip -= 1;
                        }
                        else {
                            clip -= 1;
                            reload = true;
                            // The refill is deferred by Wait. Because reload stays true, Update
                            // cannot queue a second Wait during the delay.
                            StartCoroutine(Wait());
                        }
                    }
                    else {
                        // The clip is empty only after a reload that found no reserve; each
                        // in-range frame retries it through another delayed Wait.
                        reload = true;
                        StartCoroutine(Wait());
                    }
                }
                // One shot at most per frame: the loop ends at the first enemy in range.
                break;
            }
            else {
                // The clip > 0 check keeps reload set during Wait's delay, when the clip is still
                // 0 and the shot sound may already have stopped; without it, reload would clear
                // early and the empty-clip branch would queue another Wait.
                if (reload & !ShotSound.isPlaying & clip > 0) {
                    ShotSound.clip = Resources.Load<AudioClip>("GunSounds/DragunovShooting");
                    reload = false;
                }
            }
        }
    }

    private void ReloadGun() {
        ShotSound.Stop();
        // Example: reserve 25, clipsize 10 gives reserve 15 and clip 10. The text must parse as an
        // integer.
        if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) >= clipsize) {
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/DragunovReload");
            gameObject.GetComponent<Animation>()["DragunovReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("DragunovReload");
            ShotSound.Play();
        }
        else {
            // A short reserve moves wholly into the clip and the text becomes 0. With none left,
            // ReloadGun itself clears reload, because the clip > 0 check in Update would never
            // allow it.
            if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) > 0) {
                clip = int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text);
                GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text)).ToString();
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/DragunovReload");
                gameObject.GetComponent<Animation>()["DragunovReload"].enabled = true;
                gameObject.GetComponent<Animation>().Play("DragunovReload");
                ShotSound.Play();
            }
            else {
                reload = false;
            }
        }
    }

    /// <summary>
    /// Inserts a 0.5 s pause between the last shot and ReloadGun.
    /// </summary>
    IEnumerator Wait() {
        yield return new WaitForSeconds(0.5f);
        ReloadGun();
    }

    /// <summary>
    /// Shows both lights for 0.02 s per shot.
    /// </summary>
    IEnumerator GunLight() {
        pointlight.enabled = true;
        spotlight.enabled = true;
        yield return new WaitForSeconds(0.02f);
        pointlight.enabled = false;
        spotlight.enabled = false;
    }
}
