/*
 * Works like a pump shotgun on a raid. Each shot, fired at the first tagged enemy in range when
 * fireRate has elapsed, spawns eight trails spread by up to about 5°, each carrying the full
 * damage, and flashes the two lights for 0.02 s. An empty clip sets reload and, after 0.5 s,
 * ReloadGun refills it from the "RaidBulletsCount" text at four counted bullets per round. Update
 * then clears reload once the reload sound is over and clip holds rounds. Stats scale with lvl in
 * Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RaidWinchester : MonoBehaviour {
	public GameObject[] enemies;

	private AudioSource ShotSound;
	private Transform firePoint;
	public GameObject BulletTrailPrefab;
	private float timeToFire;
	public float fireRate = 2f;
	public int damage = 50;
	public int lvl;
	public int clipsize = 5;
	public float distance = 100f;
	public Light pointlight;
	public Light spotlight;
	private bool reload;
	private int clip;

	void Start () {
		// The lights stay off except during GunLight's flash.
		pointlight.enabled = false;
		spotlight.enabled = false;
		firePoint = transform.Find ("Gun").Find ("FirePoint");
		ShotSound = GetComponent<AudioSource> ();
		// lvl 1 reaches 30 units; lvl 5 reaches 30 + 6 = 36.
		distance = Mathf.Round(30 + 1.5f * (lvl - 1));
		// lvl 1 waits 2 s between shots and lvl 11 waits 1 s; the check below keeps the wait at
		// 0.5 s or more.
		fireRate = 2 - 0.1f * (lvl - 1);
		if (fireRate < 0.5f) {
			fireRate = 0.5f;
		}
		// lvl 1 holds 5 rounds; lvl 5 holds 6.
		clipsize = Mathf.RoundToInt(5 + 0.25f * (lvl - 1));
		// lvl 1 gives 36 damage per pellet, so 288 for all eight; lvl 6 gives 45 per pellet.
		damage = Mathf.RoundToInt(36 + 1.8f * (lvl - 1));
		reload = false;
		clip = clipsize;
	}

	void Update () {
		enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		for (int a = 0; a < enemies.Length; a++) {
			// With bool operands, & gives the same result as &&, but both sides are always
			// evaluated.
			if (firePoint.position.x - enemies [a].transform.position.x <= distance & reload == false) {
				if ((Time.time) > timeToFire) {
					if (clip > 0) {
						timeToFire = Time.time + fireRate;
						if (!ShotSound.isPlaying) {
							ShotSound.Play ();
						}
						GameObject TrailObject1 = Instantiate (BulletTrailPrefab,
							firePoint.position,
							Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f)));
						TrailObject1.GetComponent<MoveTrail> ().damage = damage;
						GameObject TrailObject2 = Instantiate (BulletTrailPrefab,
							firePoint.position,
							Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f)));
						TrailObject2.GetComponent<MoveTrail> ().damage = damage;
						GameObject TrailObject3 = Instantiate (BulletTrailPrefab,
							firePoint.position,
							Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f)));
						TrailObject3.GetComponent<MoveTrail> ().damage = damage;
						GameObject TrailObject4 = Instantiate (BulletTrailPrefab,
							firePoint.position,
							Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f)));
						TrailObject4.GetComponent<MoveTrail> ().damage = damage;
						GameObject TrailObject5 = Instantiate (BulletTrailPrefab,
							firePoint.position,
							Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f)));
						TrailObject5.GetComponent<MoveTrail> ().damage = damage;
						GameObject TrailObject6 = Instantiate (BulletTrailPrefab,
							firePoint.position,
							Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f)));
						TrailObject6.GetComponent<MoveTrail> ().damage = damage;
						GameObject TrailObject7 = Instantiate (BulletTrailPrefab,
							firePoint.position,
							Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f)));
						TrailObject7.GetComponent<MoveTrail> ().damage = damage;
						GameObject TrailObject8 = Instantiate (BulletTrailPrefab,
							firePoint.position,
							Quaternion.Euler (0, 0, Random.Range(-5.01f, 5.01f)));
						TrailObject8.GetComponent<MoveTrail> ().damage = damage;
						gameObject.GetComponent<Animation> ()["WinchesterShooting"].enabled = true;
						gameObject.GetComponent<Animation> ().Play("WinchesterShooting");
						StartCoroutine (GunLight ());
						// The shot that empties the clip starts the reload straight away.
						if (clip != 1) {
							clip = clip - 1;
						} else {
							clip = clip - 1;
							reload = true;
							StartCoroutine (Wait ());
						}
					} else {
						reload = true;
						StartCoroutine(Wait());
					}
				}
				// Only the first enemy in range is considered each frame.
				break;
			} else if (reload == true && !ShotSound.isPlaying && clip > 0) {
				ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterShooting");
				reload = false;
			}
		}
	}

	void ReloadGun(){
		ShotSound.Stop ();
		// A full clip costs four counted bullets per round: at lvl 1, 5 rounds need 20.
		if (int.Parse (GameObject.Find ("RaidBulletsCount").GetComponent<Text> ().text) >= clipsize * 4) {
			GameObject.Find ("RaidBulletsCount").GetComponent<Text> ().text = (int.Parse (GameObject.Find ("RaidBulletsCount").GetComponent<Text> ().text) - (clipsize * 4)).ToString();
			clip = clipsize;
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterReload");
			gameObject.GetComponent<Animation> ()["WinchesterReload"].enabled = true;
			gameObject.GetComponent<Animation> ().Play("WinchesterReload");
			ShotSound.Play();
		} else if (Mathf.RoundToInt(int.Parse (GameObject.Find ("RaidBulletsCount").GetComponent<Text> ().text) / 4) > 0) {
			clip = Mathf.CeilToInt(int.Parse(GameObject.Find ("RaidBulletsCount").GetComponent<Text> ().text) / 4f);
			GameObject.Find ("RaidBulletsCount").GetComponent<Text> ().text = "0";
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterReload");
			gameObject.GetComponent<Animation> ()["WinchesterReload"].enabled = true;
			gameObject.GetComponent<Animation> ().Play("WinchesterReload");
			ShotSound.Play();
		} else {
			reload = false;
		}
	}

	IEnumerator Wait(){
		yield return new WaitForSeconds (0.5f);
		ReloadGun ();
	}

	/// <summary>
	/// Lights both lamps for 0.02 s per shot.
	/// </summary>
	IEnumerator GunLight(){
		pointlight.enabled = true;
		spotlight.enabled = true;
		yield return new WaitForSeconds (0.02f);
		pointlight.enabled = false;
		spotlight.enabled = false;
	}
}
