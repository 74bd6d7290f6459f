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
		firePoint = base.transform.Find("Gun").Find("FirePoint");
		ShotSound = base.GetComponent<AudioSource>();
		fireRate = 2f - 0.1f * (float)(lvl - 1);
		if (fireRate < 0.5f)
		{
			fireRate = 0.5f;
		}
		clipsize = Mathf.RoundToInt(5f + 0.25f * (float)(lvl - 1));
		damage = Mathf.RoundToInt(36f + 1.8000001f * (float)(lvl - 1));
		reload = false;
		clip = clipsize;
		timeToFire = Time.time + 1f;
	}

	private void Update()
	{
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < enemies.Length; i++)
		{
			if (!reload)
			{
				if (Time.time > timeToFire)
				{
					if (clip > 0)
					{
						timeToFire = Time.time + fireRate;
						if (!ShotSound.isPlaying)
						{
							ShotSound.Play();
						}
						GameObject gameObject = UnityEngine.Object.Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5.01f, 5.01f)));
						gameObject.GetComponent<MoveTrail>().damage = damage;
						GameObject gameObject2 = UnityEngine.Object.Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5.01f, 5.01f)));
						gameObject2.GetComponent<MoveTrail>().damage = damage;
						GameObject gameObject3 = UnityEngine.Object.Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5.01f, 5.01f)));
						gameObject3.GetComponent<MoveTrail>().damage = damage;
						GameObject gameObject4 = UnityEngine.Object.Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5.01f, 5.01f)));
						gameObject4.GetComponent<MoveTrail>().damage = damage;
						GameObject gameObject5 = UnityEngine.Object.Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5.01f, 5.01f)));
						gameObject5.GetComponent<MoveTrail>().damage = damage;
						GameObject gameObject6 = UnityEngine.Object.Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5.01f, 5.01f)));
						gameObject6.GetComponent<MoveTrail>().damage = damage;
						GameObject gameObject7 = UnityEngine.Object.Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5.01f, 5.01f)));
						gameObject7.GetComponent<MoveTrail>().damage = damage;
						GameObject gameObject8 = UnityEngine.Object.Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-5.01f, 5.01f)));
						gameObject8.GetComponent<MoveTrail>().damage = damage;
						base.gameObject.GetComponent<Animation>()["WinchesterShooting"].enabled = true;
						base.gameObject.GetComponent<Animation>().Play("WinchesterShooting");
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
						reload = true;
						StartCoroutine(Wait());
					}
				}
				break;
			}
			if (reload && !ShotSound.isPlaying && clip > 0)
			{
				ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterShooting");
				reload = false;
			}
		}
	}

	private void ReloadGun()
	{
		ShotSound.Stop();
		if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) >= clipsize * 4)
		{
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - clipsize * 4).ToString();
			clip = clipsize;
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterReload");
			base.gameObject.GetComponent<Animation>()["WinchesterReload"].enabled = true;
			base.gameObject.GetComponent<Animation>().Play("WinchesterReload");
			ShotSound.Play();
		}
		else if (Mathf.RoundToInt(int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) / 4) > 0)
		{
			clip = Mathf.CeilToInt(int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) / 4f);
			GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text)).ToString();
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/WinchesterReload");
			base.gameObject.GetComponent<Animation>()["WinchesterReload"].enabled = true;
			base.gameObject.GetComponent<Animation>().Play("WinchesterReload");
			ShotSound.Play();
		}
		else
		{
			reload = false;
		}
	}

	private IEnumerator Wait()
	{
		yield return new WaitForSeconds(0.5f);
		ReloadGun();
	}
}
