/*
 * Drives a multi-projectile gun every frame. It scans Enemy-tagged objects and fires eight spread
 * projectiles at the first one in range once the cooldown has passed and the magazine holds
 * rounds, then starts a delayed reload when the magazine empties. Start derives range, fire
 * interval, magazine size and damage from lvl, overwriting the inspector defaults. Reloading draws
 * four reserve units per round from the integer shown in the BulletsCount text. The reload flag
 * blocks firing until Update sees the reload sound finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Winchester : MonoBehaviour {

    public float fireRate = 2f;
    public int damage = 50;
    public GameObject[] enemies;
    public int clipsize = 5;
    public float distance = 100f;

    AudioSource ShotSound;

    Transform firePoint;
    public GameObject BulletTrailPrefab;
    float timeToFire;
    public int lvl;

    bool reload;
    int clip;

    // Use this for initialization
    void Start () {
        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();
        // Stats scale linearly from lvl 1. For lvl 5: distance is round(36) = 36, fireRate is 2 -
        // 0.4 = 1.6 s, clipsize is round(6) = 6 and damage is round(43.2) = 43. fireRate reaches
        // the 0.5 s floor at lvl 16.
        distance = Mathf.Round((30f + 1.5f * (lvl - 1)));
        fireRate = 2f - 0.1f * (lvl - 1);
        if (fireRate < 0.5f)
            fireRate = 0.5f;
        clipsize = Mathf.RoundToInt(5f + 0.25f * (lvl - 1));
        damage = Mathf.RoundToInt(36f + 1.8000001f * (lvl - 1));
        reload = false;
        clip = clipsize;
    }
	
	// Update is called once per frame
	void Update () {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            // Only the x difference is tested, so an enemy at or beyond the fire point's x passes
            // whatever its distance.
            if ((firePoint.position.x - enemies[i].transform.position.x) <= distance & !reload)
            {
                if (Time.time > timeToFire)
                {
                    if (clip > 0)
                    {
                        timeToFire = Time.time + fireRate;
                        if (!ShotSound.isPlaying)
                            ShotSound.Play();
                        // Each volley has eight projectiles. Each one is rotated around z by a
                        // random angle within about ±5 degrees and carries the current damage.
                        GameObject Bullet = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        Bullet.GetComponent<MoveTrail>().damage = damage;
                        GameObject Bullet1 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        Bullet1.GetComponent<MoveTrail>().damage = damage;
                        GameObject Bullet2 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        Bullet2.GetComponent<MoveTrail>().damage = damage;
                        GameObject Bullet3 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        Bullet3.GetComponent<MoveTrail>().damage = damage;
                        GameObject Bullet4 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        Bullet4.GetComponent<MoveTrail>().damage = damage;
                        GameObject Bullet5 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        Bullet5.GetComponent<MoveTrail>().damage = damage;
                        GameObject Bullet6 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        Bullet6.GetComponent<MoveTrail>().damage = damage;
                        GameObject Bullet7 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        Bullet7.GetComponent<MoveTrail>().damage = damage;
                        gameObject.GetComponent<Animation>()["WinchesterShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("WinchesterShooting");
                        // Firing the last round starts the reload at once, instead of waiting for
                        // the next ready cycle with clip at zero.
                        if (clip == 1)
                        {
                            clip--;
                            reload = true;
                            StartCoroutine(Wait());
                        }
                        else
                        {
                            clip--;
                        }
                    }
                    else {
                        // This branch is reached when ReloadGun found fewer than four reserve
                        // units and cleared reload with clip still zero, so the reload is retried
                        // on each ready cycle.
                        reload = true;
                        StartCoroutine(Wait());
                    }
                }
                // The break stops at the first enemy in range, so at most one volley is fired per
                // frame, however many enemies there are.
                break;
            }
            else if (reload & !ShotSound.isPlaying & clip > 0)
            {
                // After a reload, reload stays true until the reload sound stops; this branch then
                // restores the firing clip and allows shooting again. It runs only inside the
                // enemy loop, so it needs at least one Enemy-tagged object to exist.
                ShotSound.clip = Resources.Load("GunSounds/WinchesterShooting") as AudioClip;
                reload = false;
            }
        }
    }

    /// <summary>
    /// Runs from Wait 0.5 s after the magazine empties. A full refill costs clipsize*4 reserve.
    /// Otherwise, with at least 4 reserve, clip becomes ceil(reserve/4) and the reserve drops to 0.
    /// With clipsize 6: reserve 30 gives clip 6 and leaves 6; reserve 10 gives clip 3 and leaves 0;
    /// reserve 3 only clears reload, leaving clip at 0.
    /// </summary>
    void ReloadGun() {
        ShotSound.Stop();
        if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= clipsize * 4)
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - clipsize * 4).ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load("GunSounds/WinchesterReload") as AudioClip;
            gameObject.GetComponent<Animation>()["WinchesterReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("WinchesterReload");
            ShotSound.Play();
        }
        else if (Mathf.RoundToInt(int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) / 4) > 0)
        {
            clip = Mathf.CeilToInt(int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) / 4f);
            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text)).ToString();
            ShotSound.clip = Resources.Load("GunSounds/WinchesterReload") as AudioClip;
            gameObject.GetComponent<Animation>()["WinchesterReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("WinchesterReload");
            ShotSound.Play();
        }
        else
        {
            reload = false;
        }
    }


    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5F);
        this.ReloadGun();   
    }
}
