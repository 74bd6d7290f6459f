/*
 * Gives each zombie one of three looping walk animations at 0.4 speed and one of 50 skins, loaded
 * per body part from Characters/Zombie/<skin>/<part>. Random.Range with ints excludes its upper
 * bound.
 */
using UnityEngine;

public class RandomZombie : MonoBehaviour {
	public int randwalk;
	private SpriteRenderer[] bodyparts;

	void Start () {
		randwalk = Random.Range (1, 4);
		gameObject.GetComponent<Animation> ().Stop ();
		gameObject.GetComponent<Animation> ()["ZombieWalk" + randwalk].enabled = true;
		gameObject.GetComponent<Animation> ()["ZombieWalk" + randwalk].speed = 0.4f;
		gameObject.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
		gameObject.GetComponent<Animation> ().Play ("ZombieWalk" + randwalk);

		int skin = Random.Range (1, 51);
		bodyparts = gameObject.GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < bodyparts.Length; i++) {
			// Only renderers with these six names are reskinned; any other child sprite is left as
			// it is.
			switch (bodyparts [i].name) {
			case "Head":
			case "Arm-1":
			case "Arm-2":
			case "Body":
			case "Leg-1":
			case "Leg-2":
				bodyparts [i].sprite = Resources.Load<Sprite> ("Characters/Zombie/" + skin + "/" + bodyparts [i].name);
				break;
			}
		}
	}
}
