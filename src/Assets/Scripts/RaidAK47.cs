/*
 * Fires automatically at objects tagged Enemy, with range, clip size and damage scaled from lvl in
 * Start. Each Update rescans the enemies and, once the cooldown has passed, shoots at most one
 * bullet trail at the first enemy within range, counting down the clip. When the clip empties,
 * reload is set and ReloadGun refills the clip from a reserve stored as the text of the
 * RaidBulletsCount UI object. Update clears reload only after the reload sound has ended, then
 * loads the shooting sound back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaidAK47 : MonoBehaviour {
    public GameObject[] enemies;
    private AudioSource ShotSound;
    private Transform firePoint;
    public GameObject BulletTrailPrefab;
    public float fireRate = 0.1f;
    /// <summary>
    /// Time.time after which the next shot may fire; it starts at 0, so the first in-range frame
    /// fires at once.
    /// </summary>
    private float timeToFire;
    public int lvl;
    public Light pointlight;
    public Light spotlight;
    public int damage = 50;
    public int clipsize = 30;
    public float distance = 100f; // 100f
    /// <summary>
    /// Set from the moment the clip empties until the reload sound finishes; while it is set, no
    /// enemy passes the range test.
    /// </summary>
    private bool reload;
    private int clip;

    void Start() {
        pointlight.enabled = false;
        spotlight.enabled = false;

        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();

        // Start rebuilds these stats from lvl and replaces any inspector values. Example lvl 11:
        // distance 264+132=396, clipsize 30+15=45, damage 54+27=81.
        distance = Mathf.Round(264f + 13.2f * (lvl - 1));
        fireRate = 0.1f;
        clipsize = Mathf.RoundToInt(30f + 1.5f * (lvl - 1));
        damage = Mathf.RoundToInt(54f + 2.7f * (lvl - 1));
        reload = false;
        clip = clipsize;
    }

    void Update() {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

        for(int i = 0; i < enemies.Length; i++) {
            // The difference is signed, so only enemies more than distance to the left of the fire
            // point fail; any enemy at a larger x always passes.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance & !reload) {
                if (Time.time > timeToFire) {
                    if (clip > 0) {
                        timeToFire = Time.time + fireRate;
                        if (!ShotSound.isPlaying) {
                            ShotSound.Play();
                        }
                        // The trail is tilted about z by a random angle within ±2.01 degrees, and
                        // MoveTrail is given this weapon's damage.
                        GameObject BulletTrail = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-2.01f, 2.01f)));
                        BulletTrail.GetComponent<MoveTrail>().damage = damage;
                        gameObject.GetComponent<Animation>()["AK47Shooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("AK47Shooting");
                        StartCoroutine(GunLight());
                        // On the last round the clip drops to 0 and the reload starts in the same
                        // frame, not on the next shot attempt.
                        if (clip != 1) {
                            clip -= 1;
                        }
                        else {
                            clip -= 1;
                            reload = true;
                            ReloadGun();
                        }
                    }
                    else {
                        // The clip stays at 0 only after ReloadGun found an empty reserve; this
                        // retries the reload on every frame an enemy is in range, because
                        // timeToFire is not advanced here.
                        reload = true;
                        ReloadGun();
                    }
                }
                // Stops at the first enemy in range, whether or not it fired, so at most one shot
                // per frame.
                break;
            }
            else {
                if (ShotSound.isPlaying & !reload & (firePoint.position.x - enemies[i].transform.position.x > distance)) {
                    ShotSound.Stop();
                }
                // A reload ends here only if some Enemy-tagged object exists and the reload sound
                // has stopped; with no enemies present, reload stays set.
                if (reload & !ShotSound.isPlaying) {
                    ShotSound.clip = Resources.Load<AudioClip>("GunSounds/AK47Shooting");
                    reload = false;
                }
            }
        }
    }

    private void ReloadGun() {
        ShotSound.Stop();
        // The reserve text must hold a plain integer for int.Parse. Example: reserve 45, clipsize
        // 30 gives reserve 15 and a full clip of 30.
        if(int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) >= clipsize) {
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/AK47Reload");
            gameObject.GetComponent<Animation>()["AK47Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("AK47Reload");
            ShotSound.Play();
        }
        else {
            // With reserve 15, the clip takes all 15 and the text becomes 0. With reserve 0,
            // reload clears at once, the clip stays at 0, and no reload sound plays.
            if(int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) > 0) {
                clip = int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text);
                GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text)).ToString();
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/AK47Reload");
                gameObject.GetComponent<Animation>()["AK47Reload"].enabled = true;
                gameObject.GetComponent<Animation>().Play("AK47Reload");
                ShotSound.Play();

            }
            else {
                reload = false;
            }
        }
    }

    /// <summary>
    /// Both lights flash for 0.02 s on each shot; every shot starts its own coroutine.
    /// </summary>
    IEnumerator GunLight() {
        pointlight.enabled = true;
        spotlight.enabled = true;
        yield return new WaitForSeconds(0.02f);
        pointlight.enabled = false;
        spotlight.enabled = false;
    }
}
