/*
 * Drives a level-scaled enemy rifle that fires at most one bullet trail per frame while any object
 * tagged Surv exists, starting 1 s after Start. When the magazine empties, reload is set and a
 * Wait coroutine calls ReloadGun after 0.5 s to refill clip from the shared EnemyBulletsCount
 * reserve. Update then clears reload once the reload sound has finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnemyDragunov : MonoBehaviour
{
public GameObject[] enemies;
    AudioSource ShotSound;

    public float fireRate = 2f;

    Transform firePoint;
    public GameObject BulletTrailPrefab;

    private float timeToFire = 0f;
    public int damage = 500;
    public int clipsize = 6;
    public float distance = 100f;

	public int lvl;
	bool reload; int clip;

      void Start()
    {
        firePoint = transform.Find("Gun").Find("FirePoint");
		ShotSound = GetComponent<AudioSource>();
        // lvl 5 gives fireRate 3.2 s, clipsize 12 and damage 76. The 0.5 s floor applies from lvl
        // 19, where 4 - 3.6 = 0.4.
        fireRate = 4f - (0.2f*(lvl-1));
        if (fireRate < 0.5f) {fireRate = 0.5f;}
        clipsize = Mathf.RoundToInt(10 + (0.5f*(lvl-1)));
        damage = Mathf.RoundToInt(63 + (3.15f * (lvl-1)));
    	reload = false;
    	clip = clipsize;
    	// The first shot waits one second after spawning.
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
    			// Each trail gets a random z tilt of about ±2 degrees as spread.
    			GameObject bullet = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-2.01f, 2.01f)));
        	    bullet.GetComponent<EnemyMoveTrail>().damage = damage;
                GetComponent<Animation>()["EDragunovShooting"].enabled = true;
                GetComponent<Animation>().Play("EDragunovShooting");
				if (clip != 1) { clip -= 1;}
				else { clip -= 1; reload = true; StartCoroutine(Wait());}
				} else {
					reload = true;
					StartCoroutine(Wait());
				}
    		}
		// The clip > 0 test in the else keeps reload set during the 0.5 s Wait, when clip is 0 and
		// no reload sound is playing yet.
		break;
    	} else {  if (reload && !ShotSound.isPlaying && clip > 0) {ShotSound.clip = Resources.Load("GunSounds/DragunovShooting") as AudioClip; reload = false;}}
    	}
    }
    void ReloadGun() {
    	ShotSound.Stop();
    // The reserve text is parsed with int.Parse. A full clipsize is taken when available,
    // otherwise the remainder: reserve 5 gives clip 5 and reserve 0. An empty reserve clears
    // reload with clip 0.
    if ((int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)) >= clipsize)
    {
    GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
    clip = clipsize;
    ShotSound.clip = Resources.Load("GunSounds/DragunovReload") as AudioClip;
    GetComponent<Animation>()["EDragunovReload"].enabled = true;
    GetComponent<Animation>().Play("EDragunovReload");
    ShotSound.Play();
    } else {
    if ((int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)) > 0) {
    clip = int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text);
    GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("EnemyBulletsCount").GetComponent<Text>().text)).ToString();
    ShotSound.clip = Resources.Load("GunSounds/DragunovReload") as AudioClip;
    GetComponent<Animation>()["EDragunovReload"].enabled = true;
    GetComponent<Animation>().Play("EDragunovReload");
    ShotSound.Play();
    } else { reload = false;}}
    }
    IEnumerator Wait() {
       yield return new WaitForSeconds(0.5f);
       ReloadGun();
}
}
