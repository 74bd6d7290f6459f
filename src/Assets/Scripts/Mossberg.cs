/*
 * Auto-fires a spread weapon at objects tagged "Enemy", with range, cooldown, clip size and damage
 * computed from lvl in Start. Each frame Update takes the first enemy in range and, once the
 * cooldown has passed and shells remain, spawns eight MoveTrail projectiles carrying the damage.
 * Emptying the clip sets reload and starts Wait, which calls ReloadGun half a second later to draw
 * ammo from the BulletsCount UI text and play the reload sound. Firing resumes when Update sees
 * that sound stop with shells loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mossberg : MonoBehaviour
{
    public GameObject[] enemies;

    AudioSource ShotSound;

    /// <summary>
    /// Must exist as Gun/FirePoint under this object; the pellets spawn here and the range check
    /// measures from here.
    /// </summary>
    Transform firePoint;

    public GameObject BulletTrailPrefab;

    public float fireRate = 2f;
    float timeToFire = 0f;

    public int lvl;

    public int damage = 50;

    public int clipsize = 9;
    /// <summary>
    /// Blocks firing from the moment the clip empties until Update sees the reload sound finished
    /// with shells loaded.
    /// </summary>
    bool reload;
    int clip;

    public float distance = 100f;

    // Use this for initialization
    void Start()
    {
        firePoint = transform.Find("Gun").Find("FirePoint");

        ShotSound = GetComponent<AudioSource>();

        // Stats grow linearly from their level-1 values and replace the Inspector settings; lvl 5
        // gives distance 36, fireRate 1.6 s, clipsize round(10.8) = 11 and damage round(50.4) =
        // 50.
        distance = Mathf.Round(30f + 1.5f * (lvl - 1));
        fireRate =  2f - 0.1f * (lvl - 1);
        // The cooldown is floored at 0.5 s, which the formula reaches at lvl 16.
        if (fireRate < 0.5f)
        {
            fireRate = 0.5f;
        }
        clipsize = (Mathf.RoundToInt(9f + 0.45f * (lvl - 1)));
        damage = (Mathf.RoundToInt(42f + 2.1f * (lvl - 1)));

        reload = false;
        clip = clipsize;
    }

    // Update is called once per frame
    void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int x = 0; x < enemies.Length; x++)
        {
            // Signed difference: an enemy counts when it is no more than distance to the left of
            // the fire point, and any enemy at a greater x passes as well.
            if ((firePoint.position.x - enemies[x].transform.position.x <= distance) & !reload)
            {

                if (Time.time > timeToFire)
                {
                    if (clip > 0)
                    {
                        timeToFire = Time.time + fireRate;

                        if (!ShotSound.isPlaying)
                        {
                            ShotSound.Play();
                        }

                        // Eight pellets, each tilted by a random angle within about ±5 degrees and
                        // given the current damage; MoveTrail finds what they hit.
                        var bullet = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(-5.01f, 5.01f))));
                        bullet.GetComponent<MoveTrail>().damage = damage;
                        var bullet1 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(-5.01f, 5.01f))));
                        bullet1.GetComponent<MoveTrail>().damage = damage;
                        var bullet2 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(-5.01f, 5.01f))));
                        bullet2.GetComponent<MoveTrail>().damage = damage;
                        var bullet3 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(-5.01f, 5.01f))));
                        bullet3.GetComponent<MoveTrail>().damage = damage;
                        var bullet4 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(-5.01f, 5.01f))));
                        bullet4.GetComponent<MoveTrail>().damage = damage;
                        var bullet5 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(-5.01f, 5.01f))));
                        bullet5.GetComponent<MoveTrail>().damage = damage;
                        var bullet6 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(-5.01f, 5.01f))));
                        bullet6.GetComponent<MoveTrail>().damage = damage;
                        var bullet7 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(-5.01f, 5.01f))));
                        bullet7.GetComponent<MoveTrail>().damage = damage;

                        gameObject.GetComponent<Animation>()["MossbergShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("MossbergShooting");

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
                        // Clip already empty, as after ReloadGun found no reserve; this retries
                        // the reload while an enemy stays in range.
                        reload = true;
                        StartCoroutine(Wait());
                    }
                }
                // Only the first in-range enemy is checked each frame, whether or not a volley
                // fired.
                break;
            }
            else if (reload & !ShotSound.isPlaying & clip > 0)
            {
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/MossbergShooting");
                reload = false;
            }
        }
    }

    void ReloadGun()
    {
        ShotSound.Stop();

        // BulletsCount holds the reserve as an integer string and each shell costs four bullets;
        // with clipsize 9 and 40 in reserve, 36 are taken and 4 remain.
        if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= (clipsize * 4))
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - (clipsize * 4)).ToString();
            clip = clipsize;

            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/MossbergReload");
            gameObject.GetComponent<Animation>()["MossbergReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("MossbergReload");

            ShotSound.Play();
        }
        else if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) > 0)
        {
            // Not enough for a full clip: the whole reserve becomes ceil(reserve / 4) shells, e.g.
            // 10 bullets give 3, and the reserve drops to zero.
            clip = Mathf.CeilToInt(int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) / 4f);

            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text)).ToString();

            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/MossbergReload");
            gameObject.GetComponent<Animation>()["MossbergReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("MossbergReload");

            ShotSound.Play();
        }
        else
        {
            // No reserve: the clip stays empty and clearing reload lets Update request another
            // reload later.
            reload = false;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);

        ReloadGun();
    }
}
