/*
 * Fires a spread weapon: while any Enemy-tagged object exists, each shot spawns eight bullet
 * trails from FirePoint with random tilts. Start derives the fire delay, clip size and damage from
 * lvl. Emptying the clip starts the Wait coroutine, which calls ReloadGun after half a second to
 * draw from the reserve held in the MyBulletsCount text. Each clip round costs four reserve
 * rounds, and Update ends the reload when the reload sound stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BattleMossberg : MonoBehaviour {

	public GameObject[] enemies;
	public float fireRate = 2f;
	public int damage = 50;
	public int clipsize = 9;
	public float distance = 100f;
	AudioSource ShotSound;
	Transform firePoint;
	public GameObject BulletTrailPrefab;
	float timeToFire;
	public int lvl;
	bool reload ;
	int clip ;

	void Start () {
		firePoint = transform.Find("Gun").Find("FirePoint");
		ShotSound = GetComponent<AudioSource>();
		// At lvl 5, fireRate is 1.6 s, clipsize is RoundToInt(10.8) = 11 and damage is
		// RoundToInt(50.4) = 50. The 0.5 s floor is reached at lvl 16.
		fireRate = 2f-0.1f*(lvl-1);
		if (fireRate<0.5f) {
			fireRate = 0.5f;
		}
		clipsize = Mathf.RoundToInt(9+(lvl-1)*0.45f);
		damage = Mathf.RoundToInt(42 + (lvl-1)* 2.1f);
		reload = false;
		clip = clipsize;
		timeToFire = Time.time + 1f;
	}		

	void Update ()
	{
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i=0; i<enemies.Length; i++){
			if (!reload) {
		if (Time.time > timeToFire){
			if (clip>0) {
			timeToFire = Time.time + fireRate ;
			if (!ShotSound.isPlaying) {
				ShotSound.Play();
			}

					// Each of the eight trails carries full damage and a tilt of about five
					// degrees at most either side, which produces the spread.
					GameObject BulletTrail1 = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f) ));
					BulletTrail1.GetComponent<MoveTrail>().damage = damage;
					GameObject BulletTrail2 = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f) ));
					BulletTrail2.GetComponent<MoveTrail>().damage = damage;
					GameObject BulletTrail3 = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f) ));
					BulletTrail3.GetComponent<MoveTrail>().damage = damage;
					GameObject BulletTrail4 = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f) ));
					BulletTrail4.GetComponent<MoveTrail>().damage = damage;
					GameObject BulletTrail5 = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f) ));
					BulletTrail5.GetComponent<MoveTrail>().damage = damage;
					GameObject BulletTrail6 = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f) ));
					BulletTrail6.GetComponent<MoveTrail>().damage = damage;
					GameObject BulletTrail7 = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f) ));
					BulletTrail7.GetComponent<MoveTrail>().damage = damage;
					GameObject BulletTrail8 = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f) ));
					BulletTrail8.GetComponent<MoveTrail>().damage = damage;
					gameObject.GetComponent<Animation>()["MossbergShooting"].enabled = true;
						gameObject.GetComponent<Animation>().Play("MossbergShooting");
						if (clip != 1) {
							clip--; 
						} else {
							clip--;
							reload = true;
							// ReloadGun runs only after the 0.5 s delay in Wait. Meanwhile reload
							// stays true, so no shots are fired.
							StartCoroutine(Wait ());
						}

		}
			else {
				reload = true;
				StartCoroutine(Wait ());
			}
			}
				break;
				}
			else {
			// The clip > 0 test keeps this branch from ending the reload during the Wait delay,
			// while clip is still 0 and no reload sound has started.
			if (reload & !ShotSound.isPlaying & clip > 0) {
						ShotSound.clip = Resources.Load<AudioClip> ("GunSounds/MossbergShooting");
						reload = false;
					}					
			}
		}

	}

	void ReloadGun () {
		ShotSound.Stop();
		// A full reload costs four reserve rounds per clip round; with clipsize 9 it needs and
		// subtracts 36.
		if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) >= clipsize*4) {
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - clipsize*4).ToString();
			clip = clipsize;
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/MossbergReload");
			gameObject.GetComponent<Animation>()["MossbergReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("MossbergReload");
			ShotSound.Play();
		}
		else if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) > 0) {
			// A short reserve converts at four per round, rounded up, and is then zeroed. A
			// reserve of 10 gives a clip of CeilToInt(2.5) = 3.
			clip = Mathf.CeilToInt(int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text)/4f);
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text)).ToString();
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/MossbergReload");
			gameObject.GetComponent<Animation>()["MossbergReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("MossbergReload");
			ShotSound.Play();
		} else {
			// With no reserve, reload clears while clip stays 0, so the next frame past timeToFire
			// starts another Wait.
			reload = false;
		}
	}
	IEnumerator Wait()
		{
			yield return new WaitForSeconds (0.5f);
			ReloadGun();
		}
}
