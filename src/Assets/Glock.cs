/*
 * Drives an automatic pistol: Start derives range, fire delay, clip size and damage from lvl, and
 * Update scans Enemy-tagged objects each frame and fires at the first one within range once the
 * fire delay has passed. Each shot spawns a bullet trail carrying the damage value. Reserve ammo
 * is kept as the text of the BulletsCount label, which ReloadGun parses and rewrites. The reload
 * flag blocks firing until the reload sound ends and Update restores the shooting clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class Glock : MonoBehaviour
{
    public int damage = 50;
    public int clipsize = 17;
    public float fireRate = 1;
    public float distance = 100f;
    public GameObject[] enemies;
    private AudioSource ShotSound;
    private Transform firePoint;
    public GameObject BulletTrailPrefab;
    private float timeToFire;
    public int lvl;
    private bool reload;
    private int clip;

    // Use this for initialization
    void Start()
    {
        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();
        // Inspector values for these four fields are overwritten here. Level 1 gives range 36,
        // delay 1 s, clip 17 and damage 31; level 5 gives 43, 0.8 s, 20 and 37.
        distance = Mathf.Round(35.5f + 1.775f * (lvl - 1));
        fireRate = 1f - 0.05f * (lvl - 1);
        // From level 12 the formula drops below 0.5 s, so the delay is floored there.
        if (fireRate < 0.5f)
        {
            fireRate = 0.5f;
        }
        clipsize = Mathf.RoundToInt(17 + 0.85f * (lvl - 1));
        damage = Mathf.RoundToInt(31 + 1.5500001f * (lvl - 1));
        reload = false;
        clip = clipsize;
    }

    // Update is called once per frame
    void Update()
    {
        // Searched every frame, so enemies that appear later are picked up without any
        // registration.
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            // Range is the x offset only, so an enemy to the right of the fire point gives a
            // negative offset and always passes. The break below means at most one enemy is
            // handled per frame.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance & !reload)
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
                        // Each trail gets a random tilt of about ±2 degrees.
                        var newbullet = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-2.01f, 2.01f)));
                        newbullet.GetComponent<MoveTrail>().damage = damage;
                        gameObject.GetComponent<Animation>()["GlockShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("GlockShooting");                      
                        // Firing the last round starts the reload at once instead of waiting for
                        // the next in-range frame.
                        if (clip != 1)
                        {
                            clip--;
                        }
                        else
                        {                            
                            clip--;
                            reload = true;
                            ReloadGun();
                        }
                    } else
                    {
                        reload = true;
                        ReloadGun();
                    }                    
                }
                break;
            }
            else
            {
                // Reload ends only here: once the reload sound stops, the shooting clip is put
                // back and the flag is cleared. A reloading gun always fails the range test, so it
                // reaches this branch whenever any enemy exists.
                if (reload & !ShotSound.isPlaying)
                {
                    ShotSound.clip = Resources.Load<AudioClip>("GunSounds/GlockShooting");
                    reload = false;
                }
            }
        }
    }

    void ReloadGun()
    {
        // Stopping the shot sound lets the reload sound start at once and makes the end-of-reload
        // check in Update wait for it.
        ShotSound.Stop();
        // The label text must parse as an integer. With clip size 17 and 40 in reserve, the label
        // drops to 23 and the clip refills to 17.
        if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - clipsize).ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/GlockReload");
            gameObject.GetComponent<Animation>()["GlockReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("GlockReload");
            ShotSound.Play();
        }
        else
        {
            // A partial reserve, such as 9 with clip size 17, moves all 9 into the clip and leaves
            // the label at 0.
            if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) > 0)
            {
                clip = int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text);
                GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text)).ToString();
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/GlockReload");
                gameObject.GetComponent<Animation>()["GlockReload"].enabled = true;
                gameObject.GetComponent<Animation>().Play("GlockReload");
                ShotSound.Play();
            } else
            {
                // With no reserve the flag is cleared while clip stays 0, so the next in-range
                // frame after the delay calls ReloadGun again.
                reload = false;
            }
        }
    }
}
