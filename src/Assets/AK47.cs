/*
 * Fires an automatic rifle at Enemy-tagged objects. Update shoots at most one bullet trail per
 * frame at the first enemy within range on the x axis, spaced by fireRate. Start scales range,
 * clip and damage with lvl. An empty clip calls ReloadGun, which refills from the reserve held in
 * the BulletsCount UI text, and Update restores the shot sound once the reload sound ends.
 */
using UnityEngine.UI;
using UnityEngine;

public class AK47 : MonoBehaviour
{
	public GameObject[] enemies;
	AudioSource ShotSound;
	Transform firePoint;
	public GameObject BulletTrailPrefab;
	public float fireRate = 0.1f;
	float timeToFire;
	public int damage = 50;
	public int clipsize = 30;
	public float distance = 100;
	public int lvl;
	
	bool reload;
	
	int clip;
	void Start()
	{
		firePoint = transform.Find("Gun").Find("FirePoint");
		ShotSound = GetComponent<AudioSource>();
		// Level scaling, e.g. lvl 5: distance 264+52.8 → 317, clipsize 30+6 = 36, damage 54+10.8 →
		// 65. fireRate is reset to 0.1 whatever the Inspector holds.
		distance = Mathf.Round(264 + 13.2f*(lvl-1));
		fireRate = 0.1f;
		clipsize = Mathf.RoundToInt(30 + 1.5f*(lvl-1));
		damage = Mathf.RoundToInt(54 + 2.7f*(lvl-1));
		reload = false;
		clip = clipsize;
	}
	void Update()
	{
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < enemies.Length; i++)
		{
			// The difference is signed, so while distance is positive any enemy with a larger x
			// than the fire point counts as in range.
			if((firePoint.position.x - enemies[i].transform.position.x) <= distance && !reload)
			{
				if(Time.time > timeToFire)
				{
					if (clip > 0)
					{
						timeToFire = Time.time + fireRate;
						
						if (!ShotSound.isPlaying)
						{
							ShotSound.Play();
						}
						GameObject newbullet = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-2.01f, 2.01f)));
						newbullet.GetComponent<MoveTrail>().damage = damage;
						gameObject.GetComponent<Animation>()["AK47Shooting"].enabled=true;
						gameObject.GetComponent<Animation>().Play("AK47Shooting");
						// Firing the last round (clip 1 → 0) starts the reload in the same frame.
						if ((clip - 1) != 0)
						{
							--clip;
						}
						else
						{
							--clip;
							reload = true;
							ReloadGun();
						}
					}
					
					else
					{
						reload = true;
						ReloadGun();
					}
				}
				// Leaving after the first in-range enemy limits each frame to one shot.
				break;
			}
			else
			{
				// Silences the shot sound only for an out-of-range enemy while not reloading.
				if(ShotSound.isPlaying && !reload && ((firePoint.position.x - enemies[i].transform.position.x) > distance))
				{
					ShotSound.Stop();
				}
				// Reload ends only after the reload sound has finished, and then the shot clip is
				// put back.
				if(reload && !ShotSound.isPlaying)
				{
					ShotSound.clip = Resources.Load<AudioClip>("GunSounds/AK47Shooting");
					reload = false;
				}
			}
		}
	}
	void ReloadGun()
	{
		ShotSound.Stop();
		
		// The reserve is parsed from the UI text on each read. A full clip is taken if the reserve
		// covers it, otherwise the whole remainder. An empty reserve only clears reload and leaves
		// clip at zero.
		if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= clipsize)
		{
			GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - clipsize).ToString();
			
			clip = clipsize;
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/AK47Reload");
			
			gameObject.GetComponent<Animation>()["AK47Reload"].enabled=true;
			gameObject.GetComponent<Animation>().Play("AK47Reload");
			
			ShotSound.Play();
		}
		else if(int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) > 0)
		{
			clip = int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text);
			GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text)).ToString();
			ShotSound.clip = Resources.Load<AudioClip>("GunSounds/AK47Reload");
			
			gameObject.GetComponent<Animation>()["AK47Reload"].enabled=true;
			gameObject.GetComponent<Animation>().Play("AK47Reload");
			
			ShotSound.Play();
		}
		else
		{
			reload = false;
		}
	}
}
