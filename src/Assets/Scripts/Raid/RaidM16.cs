/*
 * Runs a rapid-fire weapon. Start scales range, clip size and damage with lvl and keeps a fixed
 * 0.1 s interval. Each frame, Update scans objects tagged Enemy and fires one bullet trail at the
 * first enemy in range whenever the interval has passed. Emptying the clip calls ReloadGun at
 * once, which takes rounds from the integer in the RaidBulletsCount text and plays the reload
 * clip. Update clears reload after that sound ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RaidM16 : MonoBehaviour {

    public GameObject[] enemies;

    public float fireRate = .1f;
    public int damage = 50;
    public int clipsize = 30;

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
        // For example, lvl 1 gives range 264, clip 30 and damage 46, while lvl 11 gives range 396,
        // clip 45 and damage 69.
        distance = Mathf.Round(264 + 13.2f * (lvl - 1));

        fireRate = 0.1f;

        clipsize = Mathf.RoundToInt(30f + 1.5f * (lvl - 1));
        damage = Mathf.RoundToInt(46 + 2.3f * (lvl - 1));

        reload = false;
        clip = clipsize;
    }

    // Update is called once per frame
    void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

        for (int i = 0; i < enemies.Length; i++)
        {
            // Only x is compared. While reload is true, no enemy passes this test.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance && !reload)
            {
				
				if (Time.time > timeToFire)
				{
					if (clip>0){
                    // The next shot is allowed 0.1 s later, so at most ten shots per second fire
                    // while a target stays in range.
                    timeToFire = Time.time + fireRate;

                    if (!ShotSound.isPlaying){
                        ShotSound.Play();
                    }

                    // Each trail is tilted a random angle within about ±2 degrees and carries
                    // damage.
                    GameObject clone = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0,0,Random.Range(-2.01f, 2.01f)));
                    clone.GetComponent<MoveTrail>().damage = damage;
                    gameObject.GetComponent<Animation>()["M16Shooting"].enabled = true;
                    gameObject.GetComponent<Animation>().Play("M16Shooting");
                        StartCoroutine(GunLight());

                        // The last round starts ReloadGun immediately, with no delay.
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
                // Only the first in-range enemy is engaged each frame.
                break;
            }
            else
            {
                // Silences the firing sound when an enemy is beyond range while the gun is not
                // reloading.
                if (ShotSound.isPlaying && !reload && firePoint.position.x - enemies[i].transform.position.x > distance){
                    ShotSound.Stop();
                }
                // Once the reload sound has stopped, the shooting clip is restored and firing
                // resumes. Unlike some weapons, clip is not checked here.
                if (reload && !ShotSound.isPlaying)
                {
                    ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M16Shooting");
                    reload = false;
                }
            }
        }

    }

	void ReloadGun(){
        ShotSound.Stop();
		// The ammo pool lives in the UI text, which must hold an integer.
		if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - clipsize).ToString();

            clip = clipsize;

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M16Reload");
            gameObject.GetComponent<Animation>()["M16Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("M16Reload");

            ShotSound.Play();
        }
		else if (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) > 0)
        {
            // Partial reload: every remaining round goes into the clip. For example, 12 left with
            // clipsize 30 gives clip 12 and a count of 0.
            clip = int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text);
            GameObject.Find("RaidBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("RaidBulletsCount").GetComponent<Text>().text)).ToString();

            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M16Reload");
            gameObject.GetComponent<Animation>()["M16Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("M16Reload");

            ShotSound.Play();
        }
        else
        {
            // An empty pool clears reload while clip stays 0, so the next in-range frame calls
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
