/*
 * Controls one zombie in a raid. Each frame it walks along x toward TrackPoint unless it is
 * attacking. Touching an object tagged Surv makes it attack, taking damage from that survivor's
 * shealth every 0.5 s. Other code lowers zhealth through BulletShot, and once it reaches zero
 * Update starts Die, which plays a death animation, counts the kill in NewRaid and destroys the
 * zombie.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RaidMove : MonoBehaviour {
	public Transform track;
	public GameObject BloodParticles;
	public float MoveSpeed = 10;
	public int zhealth = 100;
	public int damage = 50;

	public bool dead;
	private GameObject Surv;
	private int loot;
	private int randdead;
	private bool attack;
	private bool pinattack;
	private float timetoattack;

	void Start () {
		track = GameObject.Find("TrackPoint").GetComponent<Transform>();
		// Random.Range with ints excludes the upper bound, so this picks voice 1 to 12.
		GetComponent<AudioSource> ().clip = Resources.Load<AudioClip> ("ZombieVoices/zombie" + UnityEngine.Random.Range (1, 13));
		GetComponent<AudioSource> ().Play ();
	}

	void Update () {
		float step = MoveSpeed * Time.deltaTime;
		// The single & operators evaluate every operand. Surv being non-null is what confirms the
		// target still exists.
		if (Surv != null & dead == false & attack == true & Time.time > timetoattack) {
			gameObject.GetComponent<Animation> ().Stop ();
			gameObject.GetComponent<Animation> ()["ZombieAttack"].enabled = true;
			gameObject.GetComponent<Animation> ()["ZombieAttack"].speed = 0.4f;
			gameObject.GetComponent<Animation> ().Play ("ZombieAttack");
			GetComponent<AudioSource> ().Stop ();
			GetComponent<AudioSource> ().clip = Resources.Load<AudioClip> ("ZombieVoices/zombie" + UnityEngine.Random.Range (1, 21));
			GetComponent<AudioSource> ().Play();
			if (Surv != null) {
				Surv.GetComponent<RaidSurvScript> ().shealth = Surv.GetComponent<RaidSurvScript> ().shealth - damage;
			} 
			timetoattack = Time.time + 0.5f;
		} 
		// When the attacked survivor has been destroyed, the zombie goes back to one of walk
		// animations 1 to 3 and starts moving again.
		if (Surv == null & attack == true) {
			int randwalk = UnityEngine.Random.Range (1, 4);
			attack = false;
			gameObject.GetComponent<Animation> ().Stop ();
			gameObject.GetComponent<Animation> ()["ZombieWalk" + randwalk].enabled = true;
			gameObject.GetComponent<Animation> ()["ZombieWalk" + randwalk].speed = 0.4f;
			gameObject.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
			gameObject.GetComponent<Animation> ().Play ("ZombieWalk" + randwalk);
		}
		if (attack == false) {
			// Only x changes, so the zombie keeps its own height and depth while walking.
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (track.position.x, transform.position.y, transform.position.z), step);
		}
		// Setting dead first makes Die start only once. With MoveSpeed at zero, the MoveTowards
		// step becomes zero, so the body stays in place.
		if (zhealth <= 0 & dead == false) {
			dead = true;
			StartCoroutine (Die ());
			MoveSpeed = 0;
		}
	}

	/// <summary>
	/// Once the zombie is dead, bullets no longer damage it and are not destroyed.
	/// </summary>
	public void BulletShot(int bdamage, Collider2D other){
		if (dead == false) {
			Instantiate (BloodParticles, gameObject.transform.position, BloodParticles.transform.rotation);
			zhealth = zhealth - bdamage;
			Destroy (other.gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.tag == "Surv" & dead == false) {
			Surv = other.gameObject;
			 attack = true;
			// The first hit lands on contact if the 0.5 s cooldown has passed, and Update repeats
			// the attack after that.
			if (Time.time > timetoattack) {
				gameObject.GetComponent<Animation> ().Stop ();
				gameObject.GetComponent<Animation> ()["ZombieAttack"].enabled = true;
				gameObject.GetComponent<Animation> ()["ZombieAttack"].speed = 0.4f;
				gameObject.GetComponent<Animation> ().Play ("ZombieAttack");
				GetComponent<AudioSource> ().Stop ();
				GetComponent<AudioSource> ().clip = Resources.Load<AudioClip> ("ZombieVoices/zombie" + UnityEngine.Random.Range (1, 13));
				GetComponent<AudioSource> ().Play ();
				other.gameObject.GetComponent<RaidSurvScript> ().shealth = other.gameObject.GetComponent<RaidSurvScript> ().shealth - damage;
				timetoattack = Time.time + 0.5f;
			}
		}
	}

	IEnumerator Die(){
		GetComponent<AudioSource> ().clip = Resources.Load<AudioClip> ("ZombieVoices/zombie" + UnityEngine.Random.Range (1, 13));
		GetComponent<AudioSource> ().Play ();
		gameObject.GetComponent<Animation> ()["ZombieWalk" + gameObject.GetComponent<RandomZombie>().randwalk].enabled = false;
		// Dropping the tag keeps the corpse out of tag searches, such as the Enemy search in
		// RaidMossberg.
		gameObject.tag = "Untagged";
		randdead = UnityEngine.Random.Range (1, 4);
		gameObject.GetComponent<Animation> ()["ZombieDead" + randdead].enabled = true;
		gameObject.GetComponent<Animation> ()["ZombieDead" + randdead].speed = 2f;
		gameObject.GetComponent<Animation> ().wrapMode = WrapMode.Once;
		gameObject.GetComponent<Animation> ().Play ("ZombieDead" + randdead);
		GameObject.Find("Main Camera").GetComponent<NewRaid>().killed = GameObject.Find("Main Camera").GetComponent<NewRaid>().killed + 1;
		// The one-second delay lets the death animation play before the object is removed.
		yield return new WaitForSeconds (1f);
		Destroy (gameObject);
	}
}
