/*
 * Fires an automatic weapon from the FirePoint child while any object tagged Enemy exists,
 * spawning one bullet trail per shot. The reserve ammunition lives in the text of the
 * MyBulletsCount UI element. ReloadGun moves rounds from that reserve into the clip, and Update
 * ends the reload once the audio source goes quiet.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMP5 : MonoBehaviour {

	public GameObject[] enemies;
	public float fireRate = 0.1f;
	public int damage = 50;
	public int clipsize = 30;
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
		fireRate = 0.1f;
		// Stats grow linearly with lvl; at lvl 5, clipsize is RoundToInt(36) = 36 and damage is
		// RoundToInt(43.2) = 43.
		clipsize = Mathf.RoundToInt(30 + (lvl-1)*1.5f);
		damage = Mathf.RoundToInt(36 + (lvl-1)*1.8f);
		reload = false;
		clip = clipsize;
		// The first shot comes no sooner than one second after Start.
		timeToFire = Time.time + 1f;
	}		

	void Update ()
	{
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// When not reloading, the loop stops after its first pass, so there is at most one shot
		// per frame and the enemy list only needs to be non-empty. While reloading, each pass
		// checks whether the reload sound has ended.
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
					gameObject.GetComponent<Animation>()["MP5Shooting"].enabled = true;
						gameObject.GetComponent<Animation>().Play("MP5Shooting");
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
			if (reload & !ShotSound.isPlaying) {
						ShotSound.clip = Resources.Load<AudioClip> ("GunSounds/M16Shooting");
						reload = false;
					}					
			}
		}

	}

	/// <summary>
	/// A reserve of at least clipsize loses clipsize and refills the clip. A smaller positive
	/// reserve goes wholly into the clip and the text becomes 0. With an empty reserve, reload
	/// clears and clip stays 0, so Update calls this again every frame past timeToFire.
	/// </summary>
	void ReloadGun () {
		ShotSound.Stop();
		if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) >= clipsize) {
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
			clip = clipsize;
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/M16Reload");
			gameObject.GetComponent<Animation>()["MP5Reload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("MP5Reload");
			ShotSound.Play();
		}
		else if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) > 0) {
			clip = int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text);
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text)).ToString();
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/M16Reload");
			gameObject.GetComponent<Animation>()["MP5Reload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("MP5Reload");
			ShotSound.Play();
		} else {
			reload = false;
		}
	}
}
