/*Remington raid script
 * 
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// Fires a Remington at tagged enemies during a raid. Start derives range, cooldown, clip size and
/// per-trail damage from lvl. Update scans enemies each frame and fires at most one trail per
/// cooldown, draining the clip. An empty clip sets reload, and half a second later Wait calls
/// ReloadGun, which refills the clip from the number shown in the RaidBulletsCount text. Update
/// clears reload only after the reload sound stops.
/// </summary>
public class RaidRemington : MonoBehaviour {

    public float fireRate = 2f;
    public int damage = 500;
    public int clipsize = 3;
    public float distance = 100f;

    public GameObject[] enemies;

    private AudioSource ShotSound;
    private Transform firePoint;
    public GameObject BulletTrailPrefab;
    private float timeToFire;
    public int lvl;

    public Light pointlight, spotlight;

    private bool reload;
    private int clip;

    void Start() {
        pointlight.enabled = false;
        spotlight.enabled = false;
        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();
        // For lvl 3, distance is Mathf.Round(331.65) = 332, fireRate is 3.6 seconds, clipsize is 3
        // and damage is 81. fireRate reaches its 0.5 floor from lvl 19.
        distance = Mathf.Round(301.5f + (15.075f * (lvl - 1)));
        fireRate = 4f - (0.2f * (lvl - 1));
        if (fireRate < 0.5f) {
            fireRate = 0.5f;
        }
        clipsize =  Mathf.RoundToInt(3f + (0.15f * (lvl - 1)));
        damage = Mathf.RoundToInt(74f + (3.7f * (lvl - 1)));
        reload = false;
        clip = clipsize;
    }

    void Update() {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++) {
            // Only the x offset is compared, so an enemy at a larger x than the fire point always
            // passes. The break after the first passing enemy limits firing to one check per
            // frame.
            if (((firePoint.position.x - enemies[i].transform.position.x) <= distance) & (!reload)) {
                if ((Time.time > timeToFire)) {
                    if (clip > 0) {
                        timeToFire = Time.time + fireRate;
                        if (!ShotSound.isPlaying) {
                            ShotSound.Play();
                        }
                        GameObject effect = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-2.01f, 2.01f)));
                        effect.GetComponent<MoveTrail>().damage = damage;
                        gameObject.GetComponent<Animation>()["RemingtonShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("RemingtonShooting");
                        StartCoroutine(GunLight());
                        // Starting the reload on the last round means the next frame already sees
                        // reload set and stops firing.
                        if (clip == 1) {
                            clip = clip - 1;
                            reload = true;
                            StartCoroutine(Wait());
                        } else {
                            clip = clip - 1;
                        }
                    } else {
                        reload = true;
                        StartCoroutine(Wait());
                    }
                }
                break;
            } else {
                // This runs only for enemies that fail the range test or while reloading. Reload
                // ends once the reload sound has finished and the clip holds rounds, and the
                // shooting clip is restored.
                if (reload & !ShotSound.isPlaying & clip > 0) {
                    ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonShooting");
                    reload = false;
                }
            } 
        }        
    }

    void ReloadGun() {
        ShotSound.Stop();
        // The UI text is the raid's ammo store. With 5 shown and clipsize 3, it becomes 2 and clip
        // becomes 3; the next reload takes the last 2 and leaves 0.
        if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<UnityEngine.UI.Text>().text) >= clipsize) {
            GameObject.Find("RaidBulletsCount").GetComponent<UnityEngine.UI.Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<UnityEngine.UI.Text>().text) - clipsize).ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonReload");
            gameObject.GetComponent<Animation>()["RemingtonReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("RemingtonReload");
            ShotSound.Play();
        } else if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<UnityEngine.UI.Text>().text) > 0) {
            clip = int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<UnityEngine.UI.Text>().text);
            GameObject.Find("RaidBulletsCount").GetComponent<UnityEngine.UI.Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<UnityEngine.UI.Text>().text) - int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<UnityEngine.UI.Text>().text)).ToString();
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonReload");
            gameObject.GetComponent<Animation>()["RemingtonReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("RemingtonReload");
            ShotSound.Play();
        } else {
            // With no ammo left, reload is cleared while clip stays 0, so the next ready shot in
            // Update starts another Wait.
            reload = false;
        }
    }
    
    IEnumerator Wait() {
        yield return new WaitForSeconds(0.5f);
        ReloadGun();
    }

    IEnumerator GunLight() {
        pointlight.enabled = true;
        spotlight.enabled = true;
        // Both lights flash for 0.02 seconds per shot.
        yield return new WaitForSeconds(0.02f);
        pointlight.enabled = false;
        spotlight.enabled = false;
    }
}
