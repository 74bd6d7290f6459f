/*
 * Fires one bullet trail per shot from FirePoint while any Enemy-tagged object exists, at a delay
 * that shortens with lvl. ReloadGun refills the clip from the reserve kept as the text of
 * MyBulletsCount. The reload finishes in Update once the reload sound stops, and the shooting clip
 * is then restored.
 */
using UnityEngine;
using UnityEngine.UI;

public class  BattleMakarov: MonoBehaviour {

	public GameObject[] enemies;
	public float fireRate =1f;
	public int damage = 50;
	public int clipsize = 8;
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
		// The delay between shots drops 0.05 s per level and is clamped at 0.5 s from lvl 11. At
		// lvl 5, fireRate is 0.8, clipsize is RoundToInt(9.6) = 10 and damage is RoundToInt(33.6)
		// = 34.
		fireRate = 1f-0.05f*(lvl-1);
		if (fireRate<0.5f) {
			fireRate = 0.5f;
		}
		clipsize = Mathf.RoundToInt(8+0.4f*(lvl-1));
		damage = Mathf.RoundToInt(28 + (lvl-1)* 1.4f);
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

					GameObject BulletTrail = Instantiate (BulletTrailPrefab, firePoint.position, Quaternion.Euler (0, 0, Random.Range(-2.01f, 2.01f) )); //ракурс
					BulletTrail.GetComponent<MoveTrail>().damage = damage;
					gameObject.GetComponent<Animation>()["MakarovShooting"].enabled = true;
						gameObject.GetComponent<Animation>().Play("MakarovShooting");
						// Firing the last round starts the reload at once rather than on the next
						// shot attempt.
						if (clip != 1) {
							clip--; 
						} else {
							clip--;
							reload = true;
							ReloadGun ();
						}
		}
			else {
				reload = true;
				ReloadGun();
			}
			}
				break;
				}
			else {
			// The reload counts as finished only when the reload sound has stopped, so the length
			// of that clip sets the reload time. The shooting sound is swapped back before firing
			// resumes.
			if (reload & !ShotSound.isPlaying) {
						ShotSound.clip = Resources.Load<AudioClip> ("GunSounds/MakarovShooting");
						reload = false;
					}					
			}
		}

	}

	void ReloadGun () {
		// Stopping the shot sound first means isPlaying afterwards reflects only the reload sound
		// started below.
		ShotSound.Stop();
		if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) >= clipsize) {
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
			clip = clipsize;
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/MakarovReload");
			gameObject.GetComponent<Animation>()["MakarovReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("MakarovReload");
			ShotSound.Play();
		}
		else if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) > 0) {
			clip = int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text);
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text)).ToString();
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/MakarovReload");
			gameObject.GetComponent<Animation>()["MakarovReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("MakarovReload");
			ShotSound.Play();
		} else {
			reload = false;
		}
	}
}
