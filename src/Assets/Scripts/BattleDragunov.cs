/*
 * Fires bullet trails from FirePoint under the Gun child while any object tagged Enemy exists, at
 * most one per frame. Start derives the shot delay, magazine size and trail damage from lvl. When
 * the magazine empties, Update sets reload and starts Wait, which after half a second calls
 * ReloadGun to draw rounds from the number shown in the MyBulletsCount text. Update fires only
 * while reload is false. ReloadGun clears reload itself when the reserve is empty; otherwise
 * Update clears it once the reload sound stops and clip holds rounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleDragunov : MonoBehaviour {

    public GameObject[] enemies;
    /// <summary>
    /// Seconds between shots, not shots per second; Start overwrites it, clipsize and damage from
    /// lvl, so their inspector values are replaced.
    /// </summary>
    public float fireRate = 2f;
    public int damage = 500;
    public int clipsize = 6;
    public float distance = 100f;
    AudioSource ShotSound;
    Transform firePoint;
    public GameObject BulletTrailPrefab;
    float timeToFire;
    public int lvl = 0;

    bool reload; // Сначала нужно будет выждать перезярядку

    int clip; // Количество патронов в обойме

    // Use this for initialization
    void Start () {
        firePoint = transform.Find("Gun").Find("FirePoint");
        ShotSound = GetComponent<AudioSource>();
        // Shrinks by 0.2 s per level: lvl 1 gives 4.0, lvl 10 gives 2.2, and from lvl 19 (0.4) the
        // 0.5 s floor applies; the default lvl 0 gives 4.2.
        fireRate = 4f - 0.2f*(lvl-1);
        if (fireRate < 0.5f)
        {
            fireRate = 0.5f;
        }
        // RoundToInt rounds halves to even, so lvl 2 gives 10.5 → 10 and lvl 4 gives 11.5 → 12;
        // damage at lvl 3 is 69.3 → 69.
        clipsize = Mathf.RoundToInt(10 + 0.5f*(lvl-1));
        damage = Mathf.RoundToInt(63 + 3.15f*(lvl - 1));
        reload = false;
        clip = clipsize;
        timeToFire = Time.time + 1f;
    }

    // Update is called once per frame
   
    void Update () {

        enemies = GameObject.FindGameObjectsWithTag ("Enemy");

        // Whenever reload is false, the break ends the loop after one pass, so enemies only gates
        // firing; with no enemies nothing here runs, not even the end of a reload.
        for(int i=0; i < enemies.Length; i++){

            if (reload != true){ 
        //если время пришло и обойма не пуста
        if (Time.time > timeToFire) {
                    if (clip > 0){


        //выстрел
        timeToFire = Time.time + fireRate;
                        if (!ShotSound.isPlaying) {
                            ShotSound.Play();
                        }
                        GameObject BulletTrail = Instantiate(BulletTrailPrefab, firePoint.position, Quaternion.Euler(0, 0, Random.Range(-2.01f, 2.01f)));
                        BulletTrail.GetComponent<MoveTrail>().damage = damage;
                        this.gameObject.GetComponent<Animation>()["DragunovShooting"].enabled = true;
                        this.gameObject.GetComponent<Animation>().Play("DragunovShooting");



                        // Every shot spends one round; only the last one, clip 1 → 0, also begins
                        // a reload.
                        if (clip != 1) {
                            //количество патронов в обойме -1
                            clip -= 1;
                        }
                        else {
                    //количество патронов в обойме -1
                    clip -= 1;
                    //перезарядка
                    reload = true;
                    StartCoroutine(Wait());
                            }
                    }
                    else {
                    // Clip is 0 here after a reload found no reserve; setting reload again retries
                    // through Wait about every half second until the reserve is positive.
                    reload = true;
                    StartCoroutine(Wait());
                        
            }
        }
        break;
        }

        // конец перезарядки - возможность стрелять снова
        else if (reload == true && !ShotSound.isPlaying && clip > 0){
                   
                    // Reached for each enemy while reloading. The clip > 0 test keeps reload set
                    // through the Wait delay, when clip is still 0, so firing resumes only after a
                    // refill and its sound have ended.
                    ShotSound.clip = Resources.Load<AudioClip>("GunSounds/DragunovShooting");
                    reload = false; 
            
    }
        }
}

        /// <summary>
        /// Stopping the shot sound first lets Update's isPlaying test track only the reload sound.
        /// With clipsize 10 and 25 in reserve, clip becomes 10 and the text 15; with 7, clip
        /// becomes 7 and the text 0; with 0, only reload is cleared.
        /// </summary>
        void ReloadGun() {
    ShotSound.Stop();
    //если у игрока достаточно патрон
    if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) >= clipsize) {
        //забираем у игрока новые патроны
        GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - clipsize).ToString();
        //перезарядка
        clip = clipsize;
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/DragunovReload");
                this.gameObject.GetComponent<Animation>()["DragunovReload"].enabled = true;
                this.gameObject.GetComponent<Animation>().Play("DragunovReload");
                ShotSound.Play();

    }
    //если у игрока не достаточно патрон, но все же осталось для перезарядки
    else if (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) > 0) {
        //забираем у игрока новые патроны
        clip = int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text);
        GameObject.Find("MyBulletsCount").GetComponent<Text>().text = (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text) - (int.Parse(GameObject.Find("MyBulletsCount").GetComponent<Text>().text))).ToString();
        //перезарядка
                ShotSound.clip = Resources.Load<AudioClip>("GunSounds/DragunovReload");
                this.gameObject.GetComponent<Animation>()["DragunovReload"].enabled = true;
                this.gameObject.GetComponent<Animation>().Play("DragunovReload");
                ShotSound.Play();
    }
    else {
        reload = false;
    }
}

/// <summary>
/// Keeps reload true for half a second, so Update neither fires nor starts another Wait before
/// ReloadGun runs.
/// </summary>
IEnumerator Wait() {
    yield return new WaitForSeconds(0.5f);
    ReloadGun();
}
}
