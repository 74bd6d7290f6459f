/*
 * Fires at enemies within range on a level-scaled cooldown; range, cooldown, clip size and damage
 * are all set from lvl in Start. Each Update rescans the Enemy-tagged objects, shoots a bullet
 * trail at the first one in range when the cooldown has passed, and uses up a round. When the clip
 * empties, ReloadGun takes rounds from the reserve number in the RaidBulletsCount text. The reload
 * flag holds fire until Update sees the reload sound stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaidGlock : MonoBehaviour {
    public GameObject[] enemies;
    private AudioSource ShotSound;
    private Transform firePoint;
    public GameObject BulletTrailPrefab;
    public float fireRate = 1f;
    /// <summary>
    /// Time.time that must be passed before the next shot.
    /// </summary>
    private float timeToFire;
    public int lvl;
    public Light pointlight;
    public Light spotlight;
    public int damage = 50;
    public int clipsize = 17;
    public float distance = 100f;
    /// <summary>
    /// True between the clip emptying and the end of the reload sound.
    /// </summary>
    private bool reload;
    private int clip;

    void Start() {
        pointlight.enabled = false;
        spotlight.enabled = false;

        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();

        // At lvl 1 this gives Mathf.Round(35.5)=36, because halfway values round to the even
        // integer. At lvl 3: distance 39, fireRate 0.9, clipsize RoundToInt(18.7)=19, damage
        // RoundToInt(34.1)=34.
        distance = Mathf.Round(35.5f + 1.775f * (lvl - 1));
        fireRate = 1f - 0.05f * (lvl - 1);
        // Reached at lvl 11 and held for all higher levels.
        if (fireRate < 0.5f) {
            fireRate = 0.5f;
        }
        clipsize = Mathf.RoundToInt(17f + 0.85f * (lvl - 1));
        damage = Mathf.RoundToInt(31f + 1.5500001f * (lvl - 1));
        reload = false;
        clip = clipsize;
    }

    void Update() {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

        for (int i = 0; i < enemies.Length; i++) {
            // Because the x difference is signed, enemies to the right of the fire point are in
            // range at any distance.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance & !reload) {
                if (Time.time > timeToFire) {
                    if (clip > 0) {
                        timeToFire = Time.time + fireRate;
                        if (!ShotSound.isPlaying) {
                            ShotSound.Play();
                        }
                        GameObject BulletTrail = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-2.01f, 2.01f)));
                        BulletTrail.GetComponent<MoveTrail>().damage = damage;
                        gameObject.GetComponent<Animation>()["GlockShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("GlockShooting");
                        StartCoroutine(GunLight());
                        if (clip != 1) {
                            clip -= 1;
                        }
                        else {
                            // The last round triggers the reload in the same frame.
                            clip -= 1;
                            reload = true;
                            ReloadGun();
                        }
                    }
                    else {
                        // Entered only after a reload that found an empty reserve; it retries
                        // every in-range frame, since timeToFire is not moved.
                        reload = true;
                        ReloadGun();
                    }
                }
                // Ends the scan at the first in-range enemy, giving one shot per frame at most.
                break;
            }
            else {
                // Needs at least one enemy in the scene; otherwise the loop body never runs and
                // the weapon stays in reload.
                if (reload & !ShotSound.isPlaying) {
                    ShotSound.clip = Resources.Load<AudioClip>("GunSounds/GlockShooting");
                    reload = false;
                }
            }
        }
    }

    private void ReloadGun() {
        ShotSound.Stop();
        // Example: reserve 30, clipsize 17 gives reserve 13 and clip 17. Non-integer text makes
        // int.Parse throw.
        if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) >= clipsize) {
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/GlockReload");
            gameObject.GetComponent<Animation>()["GlockReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("GlockReload");
            ShotSound.Play();
        }
        else {
            // Reserve 13 then fills the clip to 13 and sets the text to 0. At 0, reload is cleared
            // with an empty clip and no reload sound.
            if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) > 0) {
                clip = int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text);
                GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text)).ToString();
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/GlockReload");
                gameObject.GetComponent<Animation>()["GlockReload"].enabled = true;
                gameObject.GetComponent<Animation>().Play("GlockReload");
                ShotSound.Play();
            }
            else {
                reload = false;
            }
        }
    }

    /// <summary>
    /// Flashes both lights for 0.02 s on each shot.
    /// </summary>
    IEnumerator GunLight() {
        pointlight.enabled = true;
        spotlight.enabled = true;
        yield return new WaitForSeconds(0.02f);
        pointlight.enabled = false;
        spotlight.enabled = false;
    }
}
