/*
 * Fires an eight-pellet spread at timed intervals while any object tagged "Enemy" exists. Each
 * pellet is a BulletTrailPrefab clone, turned randomly by up to about 5 degrees, and its MoveTrail
 * carries the level-scaled damage. Start derives the fire interval, clip size and damage from lvl.
 * Emptying the clip sets reload, and Wait then calls ReloadGun after 0.5 s, which refills the clip
 * from the reserve shown in the "MyBulletsCount" text at four reserve rounds per clip round.
 * Update clears reload once the reload sound has finished and the clip holds rounds, and it swaps
 * the firing sound back in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BattleWinchester : MonoBehaviour
{
	public float fireRate = 2f;

	public int damage = 50;

	public int clipsize = 5;

	public float distance = 100f;

	public GameObject[] enemies;

	private AudioSource ShotSound;

	private Transform firePoint;

	public GameObject BulletTrailPrefab;

	private float timeToFire;

	public int lvl;

	private bool reload;

	private int clip;

	private void Start()
	{
		firePoint = transform.Find("Gun").Find("FirePoint");
		ShotSound = GetComponent<AudioSource>();
		// The interval drops 0.1 s per level: lvl 1 gives 2 s, lvl 11 gives 1 s, and from lvl 16
		// it stays clamped at 0.5 s. An unset lvl of 0 gives 2.1 s.
		fireRate = 2f - 0.1f * (lvl - 1);
		if (fireRate < 0.5f)
		{
			fireRate = 0.5f;
		}
		// At lvl 5 the clip is 5 + 1 = 6 and damage is round(43.2) = 43. These overwrite the
		// inspector defaults.
		clipsize = Mathf.RoundToInt(5f + 0.25f * (lvl - 1));
		damage = Mathf.RoundToInt(36f + 1.8000001f * (lvl - 1));
		reload = false;
		clip = clipsize;
		// The first shot is held back one second after Start.
		timeToFire = Time.time + 1f;
	}

	private void Update()
	{
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// The enemy array is only a gate, so with no enemies nothing fires and reload is never
		// cleared. When not reloading, the break allows at most one fire attempt per frame.
		for (int i = 0; i < enemies.Length; i++)
		{
			if (!reload)
			{
				if (Time.time > timeToFire)
				{
					if (clip > 0)
					{
						timeToFire = Time.time + fireRate;
						// The sound is restarted only when it is not already playing, so quick
						// shots do not cut it off.
						if (!ShotSound.isPlaying)
						{
							ShotSound.Play();
						}
						GameObject clone = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-5.01f, 5.01f)));
						clone.GetComponent<MoveTrail>().damage = damage;
						GameObject clone2 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-5.01f, 5.01f)));
						clone2.GetComponent<MoveTrail>().damage = damage;
						GameObject clone3 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-5.01f, 5.01f)));
						clone3.GetComponent<MoveTrail>().damage = damage;
						GameObject clone4 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-5.01f, 5.01f)));
						clone4.GetComponent<MoveTrail>().damage = damage;
						GameObject clone5 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-5.01f, 5.01f)));
						clone5.GetComponent<MoveTrail>().damage = damage;
						GameObject clone6 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-5.01f, 5.01f)));
						clone6.GetComponent<MoveTrail>().damage = damage;
						GameObject clone7 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-5.01f, 5.01f)));
						clone7.GetComponent<MoveTrail>().damage = damage;
						GameObject clone8 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, Random.Range(-5.01f, 5.01f)));
						clone8.GetComponent<MoveTrail>().damage = damage;
						gameObject.GetComponent<Animation>()["WinchesterShooting"].enabled = true;
						gameObject.GetComponent<Animation>().Play("WinchesterShooting");
						// Firing the last round starts the reload at once instead of on the next
						// attempt.
						if (clip != 1)
						{
							clip--;
						}
						else
						{
							clip--;
							reload = true;
							StartCoroutine(Wait());
						}
					}
					else
					{
						// This branch is reached with an empty clip after ReloadGun found no
						// reserve. Because timeToFire is not advanced, it retries the reload about
						// every 0.5 s.
						reload = true;
						StartCoroutine(Wait());
					}
				}
				break;
			}
			// The isPlaying check waits for the reload sound started by ReloadGun to end before
			// firing resumes.
			if (reload && !ShotSound.isPlaying && clip > 0)
			{
				ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterShooting");
				reload = false;
			}
		}
	}

	/// <summary>
	/// With clipsize 5, a reserve of 30 loses 20 and the clip becomes 5. A reserve of 10 falls
	/// below 20 but 10/4 = 2 is above zero, so the clip becomes ceil(2.5) = 3 and the reserve 0. A
	/// reserve of 1 to 3 gives 0 by integer division and is left untouched.
	/// </summary>
	private void ReloadGun()
	{
		// Stopping the current sound lets the reload clip start cleanly on the same AudioSource.
		ShotSound.Stop();
		if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) >= clipsize * 4)
		{
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - clipsize * 4).ToString();
			clip = clipsize;
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterReload");
			gameObject.GetComponent<Animation>()["WinchesterReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("WinchesterReload");
			ShotSound.Play();
		}
		else if (Mathf.RoundToInt(int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) / 4) > 0)
		{
			clip = Mathf.CeilToInt(int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) / 4f);
			// The text minus itself always writes "0", emptying the reserve.
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text)).ToString();
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterReload");
			gameObject.GetComponent<Animation>()["WinchesterReload"].enabled = true;
			gameObject.GetComponent<Animation>().Play("WinchesterReload");
			ShotSound.Play();
		}
		else
		{
			// With no usable reserve, reload is cleared while the clip stays at 0, which leads to
			// the retry path in Update.
			reload = false;
		}
	}

	private IEnumerator Wait()
	{
		yield return new WaitForSeconds(0.5f);
		ReloadGun();
	}
}
