/*
 * Runs a single-shot, long-range weapon on its own. Each frame Update finds the first object
 * tagged Enemy in range, and when no reload is running and fireRate has elapsed it fires one
 * bullet trail carrying damage. Start derives the stats from lvl, and the delay between shots
 * shrinks with each level. An empty magazine sets the reload flag and starts Wait, which calls
 * ReloadGun after half a second. ReloadGun refills clip from the integer text of the UI object
 * BulletsCount, one reserve round per round.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class M21 : MonoBehaviour {

	public GameObject[] enemies;

	AudioSource ShotSound;
	Transform firePoint;
	public GameObject BulletTrailPrefab;
	public float fireRate = 2f;
	float timeToFire = 0f;
    public int lvl;
    public int damage = 500;
    public int clipsize = 20;
    public float distance = 100f;
    bool reload = false;
    int clip;

	void Start () {
		firePoint = transform.Find("Gun").Find("FirePoint");

        ShotSound = GetComponent<AudioSource> ();

        //СТАТЫ
        distance = Mathf.Round(297 + (14.85f * (lvl - 1)));
        fireRate = 4f - 0.2f * (lvl - 1);
        // From lvl 19 the formula drops below 0.5 (4 - 3.6 = 0.4), so the delay is held at 0.5
        // seconds.
        if (fireRate < 0.5f) { fireRate = 0.5f; }
        clipsize = Mathf.RoundToInt(20 + 1.0f * (lvl - 1));
        damage = Mathf.RoundToInt(65 + 3.25f * (lvl - 1));
        reload = false;
        clip = clipsize;
    }
	
	void Update () {
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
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

                        gameObject.GetComponent<Animation>()["M21Shooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("M21Shooting");

                        if (clip == 1)
                        {
                            clip -= 1;
                            reload = true;
                            // ReloadGun runs half a second later through Wait. reload stays true
                            // until then, so Update neither fires nor starts another coroutine.
                            StartCoroutine(Wait());
                        }
                        else
                        {
                            clip -= 1;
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
            else
            {
                // The clip > 0 check holds the flag while Wait has not yet refilled clip. Once the
                // reload sound ends, the firing clip is restored and reload is cleared.
                if (reload == true && ShotSound.isPlaying == false && clip > 0)
                {
                    ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M21Shooting");
                    reload = false;
                }
            }
        }
    }

    void ReloadGun()
    {
        ShotSound.Stop();
        // With clipsize 24, a reserve of 30 becomes 6; the next reload loads those 6 and writes 0.
        if (System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) - (clipsize) + "";
            clip = clipsize;
            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M21Reload");
            gameObject.GetComponent<Animation>()["M21Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("M21Reload");
            ShotSound.Play();
        }
        else if (System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) > 0)
        {
            clip = System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text);
            GameObject.Find("BulletsCount").GetComponent<Text>().text = System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) - System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) + "";
            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/M21Reload");
            gameObject.GetComponent<Animation>()["M21Reload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("M21Reload");
            ShotSound.Play();
        }
        else
        {
            // With no reserve, firing is unblocked while clip stays at 0, so each later firing
            // chance starts Wait again.
            reload = false;
        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        ReloadGun();
    }
}
