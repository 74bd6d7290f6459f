/*
 * Runs a weapon that fires on its own. Start derives range, fire interval, clip size and damage
 * from lvl. Each frame, Update scans objects tagged Enemy and fires a volley of eight bullet
 * trails at the first one in range, provided the interval has passed and the clip has rounds. When
 * the clip runs out, reload is set. After a half-second Wait, ReloadGun refills the clip from the
 * integer shown in the RaidBulletsCount text. Update clears reload once the reload sound has
 * finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RaidIthaca : MonoBehaviour {

    public GameObject[] enemies;

    public float fireRate = 2f;
    public int damage = 50;
    public int clipsize = 4;

    public float distance = 100f;


    AudioSource ShotSound;

    Transform firePoint;

    public GameObject BulletTrailPrefab;

    /// <summary>
    /// Earliest Time.time at which the next volley may fire; it starts at 0, so the first in-range
    /// frame fires at once.
    /// </summary>
    float timeToFire;

    public int lvl;

    public Light pointlight;
    public Light spotlight;

    /// <summary>
    /// While true, every enemy fails the range test, so firing pauses until the re-arm branch below
    /// clears it.
    /// </summary>
    bool reload;
    int clip;

	void Start () {
        pointlight.enabled = false;
        spotlight.enabled = false;

        firePoint = transform.Find("Gun").Find("FirePoint");

        ShotSound = GetComponent<AudioSource>();
        // Level scaling. For example, lvl 1 gives range 30, interval 2 s, clip 4 and damage 18,
        // while lvl 11 gives range 45, interval 1 s, clip 6 and damage 27.
        distance = Mathf.Round(30 + 1.5f * (lvl-1));

        fireRate = 2f - 0.1f * (lvl-1);
        // The interval bottoms out at 0.5 s from lvl 16 on.
        if (fireRate < 0.5f){
            fireRate = 0.5f;
        }

        clipsize = Mathf.RoundToInt(4f + 0.2f * (lvl - 1));
        damage = Mathf.RoundToInt(18 + 0.90000004f * (lvl-1));

        reload = false;
        clip = clipsize;
	}
	
	// Update is called once per frame
	void Update () {

        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            // Only x is compared: an enemy is in range when the fire point's x minus its x is at
            // most distance.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance && !reload)
            {
				if (Time.time > timeToFire)
				{
					if (clip>0){
                    timeToFire = Time.time + fireRate;

                    // Restarts the shot sound only if it is not still playing from an earlier
                    // volley or a reload.
                    if (!ShotSound.isPlaying){
                        ShotSound.Play();
                    }

                    // Eight trails leave per volley, each tilted a random angle within about ±5
                    // degrees and each carrying the full damage value.
                    GameObject clone = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                    clone.GetComponent<MoveTrail>().damage = damage;

                        GameObject clone2 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        clone2.GetComponent<MoveTrail>().damage = damage;

                        GameObject clone3 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        clone3.GetComponent<MoveTrail>().damage = damage;

                        GameObject clone4 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        clone4.GetComponent<MoveTrail>().damage = damage;

                        GameObject clone5 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        clone5.GetComponent<MoveTrail>().damage = damage;

                        GameObject clone6 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        clone6.GetComponent<MoveTrail>().damage = damage;

                        GameObject clone7 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        clone7.GetComponent<MoveTrail>().damage = damage;

                        GameObject clone8 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-5.01f, 5.01f)));
                        clone8.GetComponent<MoveTrail>().damage = damage;

                    gameObject.GetComponent<Animation>()["IthacaShooting"].enabled = true;
                    gameObject.GetComponent<Animation>().Play("IthacaShooting");
                        StartCoroutine(GunLight());

                        // Firing the last round sets reload straight away, so reloading starts
                        // without waiting for another trigger.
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
                // Stops after the first in-range enemy, so at most one volley fires per frame.
                break;
            }
            else
            {
                // Re-arms only after the reload sound ends and the clip holds rounds; it swaps the
                // shooting clip back in. This branch runs only while at least one enemy exists.
                if (reload && !ShotSound.isPlaying && clip > 0)
                {
                    ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IthacaShooting");
                    reload = false;
                }
            }
        }

	}

	void ReloadGun(){
        ShotSound.Stop();
        // The UI text holds the ammo pool and must parse as an integer. A full clip costs clipsize
        // * 4 from it.
        if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) >= clipsize * 4)
        {
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - clipsize * 4).ToString();

            clip = clipsize;

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IthacaReload");
            gameObject.GetComponent<Animation>()["IthacaReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("IthacaReload");

            ShotSound.Play();
        }
        else if (Mathf.RoundToInt(int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) / 4)>0)
        {
            // Partial reload. For example, a count of 10 passes the integer test 10 / 4 = 2 > 0,
            // gives clip = ceil(2.5) = 3, and the count drops to 0.
            clip = Mathf.CeilToInt(int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) / 4f);
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text)).ToString();

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IthacaReload");
            gameObject.GetComponent<Animation>()["IthacaReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("IthacaReload");

            ShotSound.Play();
        }else{
            // Fewer than four left: reload is cleared with clip still 0, so the next in-range
            // frame sets reload and starts Wait again.
            reload = false;
        }
	}

	IEnumerator Wait() {
        yield return new WaitForSeconds(.5f);
        ReloadGun();
    }

    /// <summary>
    /// Muzzle flash: both lights stay on for 0.02 s per shot.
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
