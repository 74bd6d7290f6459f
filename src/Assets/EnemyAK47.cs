/*
 * Drives an automatic enemy gun that shoots whenever any object tagged Surv exists and it is not
 * reloading, starting 1 s after Start. Each shot spawns a bullet trail carrying damage. Emptying
 * the magazine calls ReloadGun at once, which refills clip from the shared EnemyBulletsCount
 * reserve and plays the reload sound. Update restores the shooting clip once that sound ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyAK47 : MonoBehaviour
{
public GameObject[] enemies;
    AudioSource ShotSound;

    public float fireRate = 0.1f;

    Transform firePoint;
    public GameObject BulletTrailPrefab;

    private float timeToFire = 0f;
    public int damage = 50;
    public int clipsize = 30;
    public float distance = 100f;

	public int lvl;
	bool reload; int clip;

    void Start()
    {
        firePoint = transform.Find("Gun").Find("FirePoint");
		ShotSound = GetComponent<AudioSource>();
        // Example: lvl 1 gives clipsize 30 and damage 54, and lvl 5 gives 36 and 65. fireRate
        // stays 0.1 s at every level.
        distance = Mathf.Round(264 + (13.2f*(lvl-1)));
        fireRate = 0.1f;
        clipsize = Mathf.RoundToInt(30 + (1.5f*(lvl-1)));
        damage = Mathf.RoundToInt(54 + (2.7f * (lvl-1)));
    	reload = false;
    	clip = clipsize;
    	// Delays the first shot by one second after spawning.
    	timeToFire = Time.time + 1f;
    }
    void Update()
    {
	    enemies = GameObject.FindGameObjectsWithTag("Surv");
	    for(int i = 0; i < enemies.Length; i++)
	    {
	    if(!reload) {
    		if (Time.time > timeToFire)
    		{
	    		if (clip > 0) {
            	timeToFire = Time.time + fireRate;
    	        if (!ShotSound.isPlaying) { ShotSound.Play();}
    			// Each trail gets a random z rotation of about ±2 degrees as spread.
    			GameObject bullet = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-2.01f, 2.01f)));
        	    bullet.GetComponent<EnemyMoveTrail>().damage = damage;
                GetComponent<Animation>()["EAK47Shooting"].enabled = true;
                GetComponent<Animation>().Play("EAK47Shooting");
				if (clip != 1) { clip -= 1;}
				else { clip -= 1; reload = true; ReloadGun();}
				} else {
					reload = true;
					ReloadGun();
				}
    		}
		// At most one shot per frame, however many targets exist.
		break;
    	} else {if (ShotSound.isPlaying && !reload) {ShotSound.Stop();} if (reload && !ShotSound.isPlaying) {ShotSound.clip = Resources.Load("GunSounds/AK47Shooting") as AudioClip; reload = false;}}
    	}
    }

    void ReloadGun() {
    	ShotSound.Stop();
    // Parses the shared reserve text, and a non-numeric value throws. Takes a full clipsize when
    // available, otherwise all that remains: reserve 10 at clipsize 30 gives clip 10 and reserve
    // 0. An empty reserve just clears reload with clip 0.
    if ((int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)) >= clipsize)
    {
    GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
    clip = clipsize;
    ShotSound.clip = Resources.Load("GunSounds/AK47Reload") as AudioClip;
    GetComponent<Animation>()["EAK47Reload"].enabled = true;
    GetComponent<Animation>().Play("EAK47Reload");
    ShotSound.Play();
    } else {
    if ((int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)) > 0) {
    clip = int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text);
    GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)).ToString();
    ShotSound.clip = Resources.Load("GunSounds/AK47Reload") as AudioClip;
    GetComponent<Animation>()["EAK47Reload"].enabled = true;
    GetComponent<Animation>().Play("EAK47Reload");
    ShotSound.Play();
    } else { reload = false;}}
    }
}
