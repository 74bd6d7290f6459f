/*
 * Controls a weapon that, every frame, looks for the first tagged enemy within range and more than
 * 150 units left of the player, turns the gun, arms and head toward it and fires a damaging trail
 * when its cooldown has passed. lvl sets range, cooldown, clip and damage once in Start. Running
 * dry hands off to Wait and ReloadGun, which draw from the BulletsCount reserve, and Update ends
 * the reload after the reload sound finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PRemington : MonoBehaviour {

    public GameObject[] enemies;
    public GameObject gun;
    public GameObject Arm1;
    public GameObject Arm2;
    public GameObject Head;
    public GameObject player;
    public AudioSource ShotSound;
    public Transform firePoint;
    public GameObject BulletTrailPrefab;
    private float timeToFire;
    public int lvl;

    private bool reload;
    private int clip;
    public float fireRate = 2f;
    public int damage = 500;
    public int clipsize = 3;
    public float distance = 118.5f;

    void Start()
    {
        // lvl 1 gives 301.5, which Mathf.Round sends to the even 302, a 4 s cooldown, 3 rounds and
        // 74 damage; lvl 5 gives 362, 3.2 s, 4 rounds (3.6 rounded) and 89.
        distance = Mathf.Round(301.5f + 15.075f * (lvl - 1));
        fireRate = 4f - 0.2f * (lvl - 1);
        if (fireRate < 0.5f) { fireRate = 0.5f; }
        clipsize = Mathf.RoundToInt(3 + 0.15f * (lvl - 1));
        damage = Mathf.RoundToInt(74f + 3.7f * (lvl - 1));
        reload = false;
        clip = clipsize;
        StartPosition();
    }

    void Update()
    {
        // Fresh list each frame; with none, the loop body, including the reload-end check at its
        // bottom, does not run.
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            if (firePoint.position.x - enemies[i].transform.position.x <= distance & !reload)
            {
                var dir = new Vector2(enemies[i].transform.position.x, enemies[i].transform.position.y);
                var pos = new Vector2(player.transform.position.x, player.transform.position.y);
                var pos2 = new Vector2(player.transform.position.x, enemies[i].transform.position.y);
                if ((dir.x - pos.x) * -1 > 150)
                {
                    Quaternion rotationGun = Quaternion.Euler(0, 0, 90 - Vector2.Angle(pos - dir, pos - pos2));
                    Quaternion rotationArm1 = Quaternion.Euler(0, 0, 16 - Vector2.Angle(pos - dir, pos - pos2));
                    Quaternion rotationArm2 = Quaternion.Euler(0, 0, 20 - Vector2.Angle(pos - dir, pos - pos2) * 0.1f - Vector2.Angle(pos - dir, pos - pos2));


                    gun.transform.rotation = Quaternion.Slerp(gun.transform.rotation, rotationGun, Time.deltaTime * 5);
                    Arm1.transform.rotation = Quaternion.Slerp(Arm1.transform.rotation, rotationArm1, Time.deltaTime * 5);
                    Arm2.transform.rotation = Quaternion.Slerp(Arm2.transform.rotation, rotationArm2, Time.deltaTime * 5);
                    // The head is slerped from the gun's rotation set just above, not from its
                    // own.
                    Head.transform.rotation = Quaternion.Slerp(gun.transform.rotation, rotationGun, Time.deltaTime * 5);

                    if (Time.time > timeToFire)
                    {

                        if (clip > 0)
                        {
                            // Next shot allowed fireRate seconds later; at lvl 1 that is 4
                            // seconds.
                            timeToFire = Time.time + fireRate;
                            if (!ShotSound.isPlaying) { ShotSound.Play(); }
                            GameObject bulTrail = Instantiate(BulletTrailPrefab, firePoint.position, firePoint.rotation);
                            bulTrail.GetComponent<MoveTrail>().damage = damage;
                            gameObject.GetComponent<Animation>()["PRemingtonShooting"].enabled = true;
                            gameObject.GetComponent<Animation>().Play("PRemingtonShooting");
                            // With 3 rounds at low levels, the third shot already triggers the
                            // reload.
                            if (clip == 1) { clip = clip - 1; reload = true; StartCoroutine(Wait()); }
                            else { clip = clip - 1; }   

                        }
                        else
                        {
                            // Clip already empty, for example after a refill that found no
                            // reserve.
                            reload = true;
                            StartCoroutine(Wait());
                        }

                    }
                }
                else
                {
                    continue;
                }

                break;
            }
            // Reload stays set until the reload sound is no longer playing and ReloadGun has put
            // rounds in the clip; then the Remington firing sound replaces the reload sound in
            // ShotSound.
            if (reload & !ShotSound.isPlaying & clip > 0)
            {
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonShooting");
                reload = false;
            }
        }
    }

    private void ReloadGun()
    {
        ShotSound.Stop();
        // Takes a full clip when the BulletsCount reserve covers it, otherwise loads whatever is
        // left and zeroes the reserve: reserve 5 with clipsize 3 leaves 2; reserve 2 loads 2.
        if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) >= clipsize)
        {
            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - clipsize).ToString();
            clip = clipsize;
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonReload");
            gameObject.GetComponent<Animation>()["PRemingtonReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("PRemingtonReload");
            ShotSound.Play();
        }
        else if (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) > 0)
        {
            clip = int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text);
            GameObject.Find("BulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text) - int.Parse(GameObject.Find("BulletsCount").GetComponent<Text>().text)).ToString();
            ShotSound.clip = Resources.Load<AudioClip>("GunSounds/RemingtonReload");
            gameObject.GetComponent<Animation>()["PRemingtonReload"].enabled = true;
            gameObject.GetComponent<Animation>().Play("PRemingtonReload");
            ShotSound.Play();
        }
        else
        {
            // Nothing to load: reload clears with clip 0, so the next ready attempt starts another
            // wait.
            reload = false;
        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        ReloadGun();
    }

    /// <summary>
    /// Rest pose set once in Start before any aiming.
    /// </summary>
    public void StartPosition()
    {
        gun.transform.rotation = Quaternion.Euler(0, 0, 10);
        Arm1.transform.rotation = Quaternion.Euler(0, 0, 296);
        Arm2.transform.rotation = Quaternion.Euler(0, 0, 292);
        Head.transform.rotation = Quaternion.Euler(0, 0, 10);
    }
}
