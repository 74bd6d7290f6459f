/*
 * Runs a shotgun-style weapon on its own. Each frame Update looks for the first object tagged
 * Enemy within range, and when fireRate has elapsed and a shell is loaded it releases eight bullet
 * trails with up to five degrees of random spread, each carrying the full damage. Start derives
 * the stats from lvl. When the magazine empties, the reload flag stops firing, and the Wait
 * coroutine calls ReloadGun half a second later. ReloadGun takes rounds from the integer text of
 * the UI object BulletsCount at four per shell.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Ithaca : MonoBehaviour {

	public GameObject[] enemies;

	AudioSource ShotSound;
	Transform firePoint;
	public GameObject BulletTrailPrefab;
	public float fireRate = 2f;
	float timeToFire = 0f;
    public int lvl;
    public int damage = 50;
    public int clipsize = 4;
    public float distance = 100f;
    bool reload = false;
    int clip;

	void Start () {
		firePoint = transform.Find("Gun").Find("FirePoint");

        ShotSound = GetComponent<AudioSource> ();

        //СТАТЫ
        distance = Mathf.Round(30 + 1.5f * (lvl - 1));
        fireRate = 2f - 0.1f * (lvl - 1);
        // At high levels the formula drops too low (lvl 20 gives 0.1), so the delay is held at 0.5
        // seconds.
        if (fireRate < 0.5f) { fireRate = 0.5f; }
        clipsize = Mathf.RoundToInt(4 + 0.2f * (lvl - 1));
        damage = Mathf.RoundToInt(18 + 0.90000004f * (lvl - 1));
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
                        GameObject trail = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        trail.GetComponent<MoveTrail>().damage = damage;
                        // The same spawn is repeated for eight trails in total, each with its own
                        // random angle.
                        GameObject trail1 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        trail1.GetComponent<MoveTrail>().damage = damage;
                        GameObject trail2 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        trail2.GetComponent<MoveTrail>().damage = damage;
                        GameObject trail3 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        trail3.GetComponent<MoveTrail>().damage = damage;
                        GameObject trail4 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        trail4.GetComponent<MoveTrail>().damage = damage;
                        GameObject trail5 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        trail5.GetComponent<MoveTrail>().damage = damage;
                        GameObject trail6 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        trail6.GetComponent<MoveTrail>().damage = damage;
                        GameObject trail7 = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5.01f, 5.01f)));
                        trail7.GetComponent<MoveTrail>().damage = damage;

                        gameObject.GetComponent<Animation>()["IthacaShooting"].enabled = true;
                        gameObject.GetComponent<Animation>().Play("IthacaShooting");

                        if (clip == 1)
                        {
                            clip -= 1;
                            reload = true;
                            // ReloadGun runs half a second later through Wait. Because reload
                            // stays true meanwhile, no second coroutine starts.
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
                // The clip > 0 check keeps the flag set while Wait is still pending, since clip
                // stays 0 until ReloadGun refills it. After that, the shooting clip is restored
                // once the reload sound ends.
                if (reload == true && ShotSound.isPlaying == false && clip > 0)
                {
                    ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IthacaShooting");
                    reload = false;
                }
            }
        }
    }

    void ReloadGun()
    {
        ShotSound.Stop();
        // Each shell costs four reserve rounds: with clipsize 5 a full reload needs 20, so a
        // reserve of 30 becomes 10.
        if (System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= (clipsize * 4))
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) - (clipsize * 4) + "";
            clip = clipsize;
            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IthacaReload");
            gameObject.GetComponent<Animation>()["IthacaReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("IthacaReload");
            ShotSound.Play();
        }
        else if (Mathf.RoundToInt(System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) / 4) > 0)
        {
            // Partial shells round up: a reserve of 10 gives ceil(2.5) = 3 shells, and the reserve
            // drops to 0.
            clip = Mathf.CeilToInt(System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) / 4f);
            GameObject.Find("BulletsCount").GetComponent<Text>().text = System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) - System.Convert.ToInt32(GameObject.Find("BulletsCount").GetComponent<Text>().text) + "";
            ShotSound.clip = (AudioClip)Resources.Load("GunSounds/IthacaReload");
            gameObject.GetComponent<Animation>()["IthacaReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("IthacaReload");
            ShotSound.Play();
        }
        else
        {
            // With no usable reserve, firing is unblocked while clip stays at 0, so the next
            // firing chance starts another Wait.
            reload = false;
        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        ReloadGun();
    }
}
