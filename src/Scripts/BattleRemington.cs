/*
 * Fires one bullet trail per shot from FirePoint at a slow, lvl-derived rate while any
 * Enemy-tagged object exists, refilling the clip from the reserve held in the MyBulletsCount text.
 * When the clip empties, Update starts the Wait coroutine, which calls ReloadGun after half a
 * second. The reload ends in Update once the reload sound stops and the clip holds rounds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BattleRemington : MonoBehaviour {

	public GameObject[] enemies;
	public float fireRate = 2f;
	public int damage = 500;
	public int clipsize = 3;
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
		// The field initializers are replaced here. At lvl 5, fireRate is 3.2 s, clipsize is
		// RoundToInt(3.6) = 4 and damage is RoundToInt(88.8) = 89. The 0.5 s floor applies from
		// lvl 19.
		fireRate = 4f-0.2f*(lvl-1);
		if (fireRate<0.5f) {
			fireRate = 0.5f;
		}
		clipsize = Mathf.RoundToInt(3+(lvl-1)*0.15f);
		damage = Mathf.RoundToInt(74 + (lvl-1)* 3.7f);
		reload = false;
		clip = clipsize;
		timeToFire = Time.time + 1f;
	}		

	void Update ()
	{
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// Only the first pass fires before break, so there is at most one shot per frame however
		// many enemies exist.
		for (int i=0; i<enemies.Length; i++){
			if (!reload) {
		if (Time.time > timeToFire){
			if (clip>0) {
			timeToFire = Time.time + fireRate ;
			if (!ShotSound.isPlaying) {
				ShotSound.Play();
			}

					GameObject BulletTrail = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-2.01f, 2.01f) ));
					BulletTrail.GetComponent<MoveTrail>().damage = damage;
					gameObject.GetComponent<Animation>()["RemingtonShooting"].enabled = true;
						gameObject.GetComponent<Animation>().Play("RemingtonShooting");
						if (clip != 1) {
							clip--; 
						} else {
							clip--;
							reload = true;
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
			// Requiring clip > 0 stops the reload from ending during the half-second Wait, before
			// ReloadGun has refilled anything.
			if (reload & !ShotSound.isPlaying & clip > 0) {
						ShotSound.clip = Resources.Load<AudioClip> ("GunSounds/RemingtonShooting");
						reload = false;
					}					
			}
		}

	}

	void ReloadGun () {
		ShotSound.Stop();
		// One reserve round buys one clip round. With clipsize 4, a reserve of 2 gives a clip of 2
		// and leaves the text at 0.
		if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) >= clipsize) {
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
			clip = clipsize;
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonReload");
			gameObject.GetComponent<Animation>()["RemingtonReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("RemingtonReload");
			ShotSound.Play();
		}
		else if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) > 0) {
			clip = int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text);
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text)).ToString();
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonReload");
			gameObject.GetComponent<Animation>()["RemingtonReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("RemingtonReload");
			ShotSound.Play();
		} else {
			reload = false;
		}
	}
	IEnumerator Wait()
		{
			yield return new WaitForSeconds (0.5f);
			ReloadGun();
		}
}
