/*
 * Drives one zombie: it walks along x toward the Track object, stops to hit a survivor or block it
 * collides with every half second, and after touching pins trades damage with them every pinsdelay
 * seconds until they are destroyed. Bullet trails call BulletShot to lower zhealth. When zhealth
 * reaches zero, Update marks the zombie dead, adds one random kind of loot to a resource counter
 * shown as UI text, and starts Die, which plays a death animation, counts the kill and wave
 * progress, and destroys the object two seconds later. Reaching the track's x ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Move : MonoBehaviour
{
    public Transform track;

    public GameObject BulletParticle;

    public GameObject FoodParticle;

    public GameObject WaterParticle;

    public GameObject MedParticle;

    public GameObject MetalParticle;

    public GameObject WoodParticle;

    public GameObject StoneParticle;

    public Text BulletsCount;

    public Text FoodCount;

    public Text WaterCount;

    public Text MedCount;

    public Text MetalCount;

    public Text WoodCount;

    public Text StoneCount;

    public GameObject BloodParticles;

    public float MoveSpeed = 0.1f;

    /// <summary>
    /// Survivor or block under attack, set on collision; Unity reports a destroyed object as null,
    /// which is how Update notices the target is gone.
    /// </summary>
    GameObject Surv;
    GameObject Block;

    /// <summary>
    /// Pins last touched; damage is exchanged with them every pinsdelay seconds while they exist.
    /// </summary>
    GameObject Pins;

    int loot;

    int randdead;

    /// <summary>
    /// Lowered by bullets and pins; at zero or below Update runs the death sequence once.
    /// </summary>
    public int zhealth = 100;

    /// <summary>
    /// Read by MoveTrail to skip dead zombies; once true, collisions and bullets no longer change
    /// health.
    /// </summary>
    public bool dead = false;

    public int damage = 50;
    bool attack;

    bool pinattack;

    /// <summary>
    /// Time.time after which the next melee hit may land; shared by collisions and Update so hits
    /// stay at least 0.5 s apart.
    /// </summary>
    float timetoattack;

    float pinsdelay;

    float timetopin;

    // Use this for initialization
    void Start()
    {
        track = GameObject.Find("Track").GetComponent<Transform>();

        // The integer Random.Range excludes its upper bound, so this picks zombie1 to zombie12.
        GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("ZombieVoices/zombie" + Random.Range(1, 13));
        GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    void Update()
    {
        float step = MoveSpeed * Time.deltaTime;
        // Repeated melee while a target lives: every 0.5 s plays the attack animation at 0.4
        // speed, a voice from zombie1 to zombie20, and subtracts damage from whichever targets are
        // set.
        if ((Surv != null || Block != null) & !dead & attack)
        {
            if (Time.time > timetoattack)
            {
                gameObject.GetComponent<Animation>().Stop();
                gameObject.GetComponent<Animation>()["ZombieAttack"].enabled = true;
                gameObject.GetComponent<Animation>()["ZombieAttack"].speed = 0.4f;
                gameObject.GetComponent<Animation>().Play("ZombieAttack");

                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("ZombieVoices/zombie" + Random.Range(1, 21));
                GetComponent<AudioSource>().Play();

                if (Surv != null)
                {
                    Surv.GetComponent<SurvScript>().shealth = Surv.GetComponent<SurvScript>().shealth - damage;
                }

                if (Block != null)
                {
                    Block.GetComponent<BlockScript>().curhealth = Block.GetComponent<BlockScript>().curhealth - damage;
                }
                timetoattack = Time.time + 0.5f;
            }
        }

        // Target destroyed: leave attack mode and loop one of three walk animations, which also
        // lets movement resume below.
        if (Surv == null & Block == null & attack)
        {
            int walkanim = Random.Range(1, 4);
            attack = false;
            gameObject.GetComponent<Animation>().Stop();
            gameObject.GetComponent<Animation>()["ZombieWalk" + walkanim].enabled = true;
            gameObject.GetComponent<Animation>()["ZombieWalk" + walkanim].speed = 0.4f;
            gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            gameObject.GetComponent<Animation>().Play("ZombieWalk" + walkanim);
        }

        // Pin contact works both ways: each pinsdelay seconds the zombie loses pinsdamage and the
        // pins lose this zombie's damage; pins do not stop the walk.
        if ((Pins != null) & pinattack)
        {
            if (Time.time > timetopin)
            {
                timetopin = Time.time + pinsdelay;

                Instantiate(BloodParticles, gameObject.transform.position, BloodParticles.transform.rotation);
                zhealth = zhealth - Pins.gameObject.GetComponent<PinsScript>().pinsdamage;
                Pins.gameObject.GetComponent<PinsScript>().curhealth = Pins.gameObject.GetComponent<PinsScript>().curhealth - damage;
            }
        }

        // Pins destroyed, so the exchange stops.
        if (Pins == null & pinattack)
        {
            pinattack = false;
        }

        if (!attack)
        {
            // Moves only along x toward the track at MoveSpeed units per second; y and z stay
            // fixed.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(track.position.x, transform.position.y, transform.position.z), step);
        }

        // MoveTowards lands exactly on the target once within one step, so exact equality is
        // reached; gameended is set before EndGame so later zombies reaching the track do not end
        // the game again.
        if (gameObject.transform.position.x == track.position.x && !GameObject.Find("GameOverCanvas").GetComponent<GameOver>().gameended)
        {
            GameObject.Find("GameOverCanvas").GetComponent<GameOver>().gameended = true;
            GameObject.Find("GameOverCanvas").GetComponent<GameOver>().EndGame("Zombie");
        }

        //zombie dead
        if ((zhealth <= 0) & !dead)
        {
            // Rolls 1 to 7, one case per resource, so each kill drops exactly one kind of loot;
            // dead is set in the same frame so this block runs once.
            loot = Random.Range(1, 8);
            dead = true;
            StartCoroutine(Die());
            // Each case finds its counter text by name, spawns the matching particle at the body
            // and adds to the count: bullets 1 to 4, med exactly 1, the others 1 or 2.
            switch (loot)
            {
                case 1:
                    BulletsCount = GameObject.Find("BulletsCount").GetComponent<Text>();
                    Instantiate(BulletParticle, transform.position, BulletParticle.transform.rotation);
                    BulletsCount.text = (int.Parse(BulletsCount.text) + Random.Range(1, 5)).ToString();
                    break;
                case 2:
                    FoodCount = GameObject.Find("FoodCount").GetComponent<Text>();
                    Instantiate(FoodParticle, transform.position, FoodParticle.transform.rotation);
                    FoodCount.text = (int.Parse(FoodCount.text) + Random.Range(1, 3)).ToString();
                    break;
                case 3:
                    WaterCount = GameObject.Find("WaterCount").GetComponent<Text>();
                    Instantiate(WaterParticle, transform.position, WaterParticle.transform.rotation);
                    WaterCount.text = (int.Parse(WaterCount.text) + Random.Range(1, 3)).ToString();
                    break;
                case 4:
                    MedCount = GameObject.Find("MedCount").GetComponent<Text>();
                    Instantiate(MedParticle, transform.position, MedParticle.transform.rotation);
                    MedCount.text = (int.Parse(MedCount.text) + 1).ToString();
                    break;
                case 5:
                    MetalCount = GameObject.Find("MetalCount").GetComponent<Text>();
                    Instantiate(MetalParticle, transform.position, MetalParticle.transform.rotation);
                    MetalCount.text = (int.Parse(MetalCount.text) + Random.Range(1, 3)).ToString();
                    break;
                case 6:
                    WoodCount = GameObject.Find("WoodCount").GetComponent<Text>();
                    Instantiate(WoodParticle, transform.position, WoodParticle.transform.rotation);
                    WoodCount.text = (int.Parse(WoodCount.text) + Random.Range(1, 3)).ToString();
                    break;
                case 7:
                    StoneCount = GameObject.Find("StoneCount").GetComponent<Text>();
                    Instantiate(StoneParticle, transform.position, StoneParticle.transform.rotation);
                    StoneCount.text = (int.Parse(StoneCount.text) + Random.Range(1, 3)).ToString();
                    break;
            }
            // Stops the walk from the next frame on; this frame's move has already been applied
            // above.
            MoveSpeed = 0f;
        }
    }

    /// <summary>
    /// Called by MoveTrail when its ray finds this living zombie; other is the trail's own
    /// collider, so the trail is destroyed as the hit lands.
    /// </summary>
    public void BulletShot(int bdamage, Collider2D other)
    {
        if (!dead)
        {
            Instantiate(BloodParticles, gameObject.transform.position, BloodParticles.transform.rotation);
            zhealth = zhealth - bdamage;
            Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// First contact with a survivor or block stores it and switches to attack mode, landing a hit
    /// at once if the 0.5 s cooldown has passed; Update repeats the hits afterwards.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if ((other.gameObject.tag == "Surv") & !dead)
        {
            Surv = other.gameObject;
            attack = true;
            if (Time.time > timetoattack)
            {
                gameObject.GetComponent<Animation>().Stop();
                gameObject.GetComponent<Animation>()["ZombieAttack"].enabled = true;
                gameObject.GetComponent<Animation>()["ZombieAttack"].speed = 0.4f;
                gameObject.GetComponent<Animation>().Play("ZombieAttack");

                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("ZombieVoices/zombie" + Random.Range(1, 13));
                GetComponent<AudioSource>().Play();
                other.gameObject.GetComponent<SurvScript>().shealth = other.gameObject.GetComponent<SurvScript>().shealth - damage;
                timetoattack = Time.time + 0.5f;
            }
        }
        if ((other.gameObject.tag == "Block") & !dead)
        {
            Block = other.gameObject;
            attack = true;
            if (Time.time > timetoattack)
            {
                gameObject.GetComponent<Animation>().Stop();
                gameObject.GetComponent<Animation>()["ZombieAttack"].enabled = true;
                gameObject.GetComponent<Animation>()["ZombieAttack"].speed = 0.4f;
                gameObject.GetComponent<Animation>().Play("ZombieAttack");

                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("ZombieVoices/zombie" + Random.Range(1, 13));
                GetComponent<AudioSource>().Play();
                other.gameObject.GetComponent<BlockScript>().curhealth = other.gameObject.GetComponent<BlockScript>().curhealth - damage;
                timetoattack = Time.time + 0.5f;
            }
        }
        // Pins hurt the zombie immediately on contact, then the next exchange is scheduled one
        // pinsdelay later for Update.
        if ((other.gameObject.tag == "Pins") & !dead)
        {
            Pins = other.gameObject;
            pinsdelay = other.gameObject.GetComponent<PinsScript>().pinsdelay;
            timetopin = Time.time + pinsdelay;

            Instantiate(BloodParticles, gameObject.transform.position, BloodParticles.transform.rotation);
            zhealth = zhealth - other.gameObject.GetComponent<PinsScript>().pinsdamage;
            other.gameObject.GetComponent<PinsScript>().curhealth = other.gameObject.GetComponent<PinsScript>().curhealth - damage;
            pinattack = true;
        }
    }

    IEnumerator Die()
    {
        GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("ZombieVoices/zombie" + Random.Range(1, 13));
        GetComponent<AudioSource>().Play();
        gameObject.GetComponent<Animation>().Stop();
        // Untagging removes the body from the "Enemy" searches made by the gun and by bullet
        // trails.
        gameObject.tag = "Untagged";
        // Picks ZombieDead1 to ZombieDead3, played once at double speed.
        randdead = Random.Range(1, 4);
        gameObject.GetComponent<Animation>()["ZombieDead" + randdead].enabled = true;
        gameObject.GetComponent<Animation>()["ZombieDead" + randdead].speed = 2f;
        gameObject.GetComponent<Animation>().wrapMode = WrapMode.Once;
        gameObject.GetComponent<Animation>().Play("ZombieDead" + randdead);
        // Counts the kill on DataLoad and advances the wave slider by one.
        GameObject.Find("Main Camera").GetComponent<DataLoad>().killed++;
        GameObject.Find("WaveProgress").GetComponent<Slider>().value++;
        // Leaves the body visible for two seconds before removing it.
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
