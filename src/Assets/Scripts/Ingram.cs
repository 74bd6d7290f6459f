/*
 * Fires an automatic weapon on its own. Each frame Update scans the objects tagged Enemy, and for
 * the first one within range it spawns at most one bullet trail per fireRate seconds, as long as
 * no reload is pending. Start derives the weapon's stats from lvl. The magazine is held in clip,
 * while the reserve exists only as integer text on the UI object BulletsCount, which ReloadGun
 * reads and rewrites. The reload flag blocks firing until Update sees that the reload sound has
 * ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ingram : MonoBehaviour {

	public GameObject[] enemies;

	AudioSource ShotSound;
	Transform firePoint;
	public GameObject BulletTrailPrefab;
	public float fireRate = 0.1f;
	float timeToFire = 0f;
    public int lvl;
    public int damage = 50;
    public int clipsize = 30;
    public float distance = 100f;
    bool reload = false;
    int clip;

	void Start () {
		firePoint = transform.Find("Gun").Find("FirePoint");

        ShotSound = GetComponent<AudioSource> ();

        //СТАТЫ
        distance = Mathf.Round(37 + 1.85f * (lvl - 1));
        fireRate = 0.100f;
        clipsize = Mathf.RoundToInt(32 + 1.6f * (lvl - 1));
        damage = Mathf.RoundToInt(26 + 1.3000001f * (lvl - 1));
        reload = false;
        clip = clipsize;
    }
	
	void Update () {
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            // An enemy fails this test only if its x lies more than distance below the fire
            // point's x, so any enemy with a larger x passes.
            if (firePoint.position.x - enemies[i].transform.position.x <= distance && reload == false)
            {

                if (Time.time > timeToFire)
                {
                    if (clip > 0)
                    {
                        timeToFire = Time.time + fireRate;
                        if (ShotSound.isPlaying == false)
                        {
                            ShotSound.Play();
                        }
                        GameObject trail = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-2.01f, 2.01f)));
                        trail.GetComponent<MoveTrail>().damage = damage;

                        gameObject.GetComponent<Animation>()["IngramShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("IngramShooting");

                        // Firing the last round starts the reload at once.
                        if (clip == 1)
                        {
                            clip -= 1;
                            reload = true;
                            ReloadGun();
                        }
                        else
                        {
                            clip -= 1;
                        }
                    }
                    else
                    {
                        // This is reached when an earlier reload found no reserve, so each later
                        // firing chance retries the reload.
                        reload = true;
                        ReloadGun();
                    }
                }
                // Only the first enemy that passes is used, so at most one round is fired per
                // frame.
                break;
            }
            else
            {
                if (ShotSound.isPlaying == true && reload == false && !(firePoint.position.x - enemies[i].transform.position.x <= distance))
                {
                    ShotSound.Stop();
                }

                // A reload lasts as long as its sound: once the sound stops, the shooting clip is
                // restored and firing resumes.
                if (reload == true && ShotSound.isPlaying == false)
                {
                    ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IngramShooting");
                    reload = false;
                }
            }
        }
    }

    void ReloadGun()
    {
        ShotSound.Stop();
        // With clipsize 32, a reserve of 50 becomes 18 and the magazine is refilled; on the next
        // reload those 18 go into clip and the reserve becomes 0.
        if (System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) - (clipsize) + "";
            clip = clipsize;
            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IngramReload");
            gameObject.GetComponent<Animation>()["IngramReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("IngramReload");
            ShotSound.Play();
        }
        else if (System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) > 0)
        {
            clip = System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text);
            GameObject.Find("BulletsCount").GetComponent<Text>().text = System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) - System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) + "";
            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IngramReload");
            gameObject.GetComponent<Animation>()["IngramReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("IngramReload");
            ShotSound.Play();
        }
        else
        {
            // With no reserve the flag is cleared at once, since no reload sound plays, and clip
            // stays at 0.
            reload = false;
        }
    }
}
