/*
 * Automatic gun. Start scales range, fire interval, magazine size and damage from lvl, overriding
 * the inspector values. Each frame, Update finds every object tagged Enemy and fires a bullet
 * trail at the first one that passes the range test, then stops scanning. The reserve ammo is the
 * number shown in the BulletsCount text, which ReloadGun reads and decreases. The reload flag
 * blocks firing until Update sees that the reload sound has finished.
 */
using System;
using UnityEngine;

public class Makarov : MonoBehaviour
{

public GameObject[] enemies;

public float fireRate = 1f;
private AudioSource ShotSound;

public int damage = 50;
public int clipsize = 8;

private Transform firePoint;
public GameObject BulletTrailPrefab;
private float timeToFire;

public float distance = 100f;
public int lvl;

private bool reload;
private int clip;


// Use this for initialization
void Start()
{   
    firePoint = transform.Find ("Gun").Find ("FirePoint");
    ShotSound = GetComponent<AudioSource> ();

    // At lvl 1 the values are distance 36 (35.5 rounds to even), fireRate 1, clipsize 8 and damage
    // 28. At lvl 11 they are distance 53, fireRate 0.5, clipsize 12 and damage 42. Beyond lvl 11,
    // fireRate stays clamped at 0.5 seconds.
    distance = Mathf.Round (35.5f + 1.775f*(lvl-1));
    fireRate = 1f - 0.05f*(lvl-1);
    if(fireRate < 0.5f) fireRate = 0.5f;
    clipsize = Mathf.RoundToInt (8f + 0.4f*(lvl-1));
    damage = Mathf.RoundToInt (28f + 1.4f*(lvl-1));
    
    reload = false;
    clip = clipsize;

}

// Update is called once per frame
void Update()
{
    enemies = GameObject.FindGameObjectsWithTag ("Enemy");

    for(int i=0;i<enemies.Length;i++) {

        // Only x is compared, so this passes for an enemy up to distance to the left of the fire
        // point or anywhere to its right.
        if(firePoint.position.x - enemies[i].transform.position.x <= distance && !reload)
        {
            if(Time.time > timeToFire) {
                if(clip>0) {
           
                timeToFire = Time.time + fireRate;
                if(!ShotSound.isPlaying) {
                    ShotSound.Play ();
                }

                    GameObject bulletTrail = Instantiate (BulletTrailPrefab,firePoint.position,
                        Quaternion.Euler (0,0,UnityEngine.Random.Range (-2.01f,2.01f)));
                    // Damage is passed to the spawned trail, which applies it.
                    bulletTrail.GetComponent<MoveTrail>().damage = damage;

                    //shooting animation
                    gameObject.GetComponent<Animation>()["MakarovShooting"].enabled = true;
                    gameObject.GetComponent< Animation > ().Play( "MakarovShooting" );
                    // The shot that empties the magazine starts a reload at once.
                    if(clip != 1) {
                    clip = clip - 1;
                    } else {
                    clip = clip - 1;
                    reload = true;
                    ReloadGun();
                    }
                } else {

                    reload = true;
                    ReloadGun();
                }
            }
            // At most one enemy is engaged per frame.
            break;
            }
            // Runs only in loop passes that fail the range test. While reload is set, every pass
            // fails it, so the flag clears once the reload sound finishes, but only while some
            // enemy exists. The shot clip is restored at the same time.
            if(reload && !ShotSound.isPlaying)
            {
                ShotSound.clip = Resources.Load<AudioClip> ("GunSounds/MakarovShooting");
                reload = false;
                

            }
        }
        
            
}



void ReloadGun () 
{


    // Stops any shot sound so the reload clip can play. Update checks isPlaying on this source to
    // end the reload.
    ShotSound.Stop();
    
            // With 20 in reserve and clipsize 8, the reserve drops to 12 and the magazine refills
            // to 8.
            if(int.Parse(GameObject.Find("BulletsCount").GetComponent<UnityEngine.UI.Text>().text) >= clipsize) {
                GameObject.Find("BulletsCount").GetComponent<UnityEngine.UI.Text>().text =
                (int.Parse(GameObject.Find("BulletsCount").GetComponent<UnityEngine.UI.Text>().text)-clipsize).ToString();
                clip = clipsize;
                ShotSound.clip = Resources.Load<AudioClip> ("GunSounds/MakarovReload");
                gameObject.GetComponent<Animation>()["MakarovReload"].enabled = true;
                        gameObject.GetComponent< Animation > ().Play( "MakarovReload" );

                ShotSound.Play();
            } else if(int.Parse(GameObject.Find("BulletsCount").GetComponent<UnityEngine.UI.Text>().text) > 0)
            {
                 // A partial reserve is taken whole. For example, 5 left gives a magazine of 5 and
                 // a reserve of 0.
                 clip = int.Parse(GameObject.Find("BulletsCount").GetComponent<UnityEngine.UI.Text>().text);
                GameObject.Find("BulletsCount").GetComponent<UnityEngine.UI.Text>().text =
                (int.Parse(GameObject.Find("BulletsCount").GetComponent<UnityEngine.UI.Text>().text)
                    -int.Parse(GameObject.Find("BulletsCount").GetComponent<UnityEngine.UI.Text>().text)).ToString();
                ShotSound.clip = Resources.Load<AudioClip> ("GunSounds/MakarovReload");
                gameObject.GetComponent<Animation>()["MakarovReload"].enabled = true;
                gameObject.GetComponent< Animation > ().Play( "MakarovReload" );


                ShotSound.Play();
            } else
            {
                // With no reserve, the flag clears and the magazine stays at 0, so every later
                // firing attempt calls this method again.
                reload = false;
            }


        }
}
