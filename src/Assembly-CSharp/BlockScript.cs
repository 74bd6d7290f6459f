/*
 * Shows a barrier's damage through three sprites that step through three stages as health falls.
 * The stage thresholds scale with the material factor: Wood 1, Stone 2, Iron 3. At zero health the
 * block writes Health 0 for the 'Block' row of the Defend table and destroys itself.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour
{
	public SpriteRenderer block1;

	public SpriteRenderer block2;

	public SpriteRenderer block3;

	public string type;

	public int curhealth = 600;

	private int lasthealth;

	/// <summary>
	/// Any type other than Wood, Stone or Iron leaves this at 0, and the integer division in Start
	/// then throws.
	/// </summary>
	private int koeff;

	private void Start()
	{
		lasthealth = curhealth;
		switch (type)
		{
			case "Wood":
				koeff = 1;
				break;
			case "Stone":
				koeff = 2;
				break;
			case "Iron":
				koeff = 3;
				break;
		}
		// This is integer division. For Stone, 800/400 = 2 gives stage 1, 500/400 = 1 gives stage
		// 2 and 300/400 = 0 gives stage 3.
		if (curhealth / (200 * koeff) < 1)
		{
			BlockState(type, 3);
		}
		else if (curhealth / (200 * koeff) < 2)
		{
			BlockState(type, 2);
		}
		else
		{
			BlockState(type, 1);
		}
	}

	private void Update()
	{
		if (curhealth <= 0)
		{
			GameObject.Find("Main Camera").GetComponent<SQL>().NonQuery("UPDATE Defend SET Health='0' WHERE Name='Block'");
			Destroy(gameObject);
		}
		else if (curhealth < lasthealth && lasthealth >= 400 * koeff && curhealth < 400 * koeff && curhealth >= 200 * koeff)
		{
			lasthealth = curhealth;
			BlockState(type, 2);
		}
		else if (curhealth < lasthealth && lasthealth >= 200 * koeff && curhealth < 200 * koeff)
		{
			lasthealth = curhealth;
			BlockState(type, 3);
		}
	}

	private void BlockState(string type, int state)
	{
		// For example, Stone at stage 2 loads "Defend/dstone2".
		block1.sprite = Resources.Load<Sprite>("Defend/d" + type.ToLower() + state);
		block2.sprite = Resources.Load<Sprite>("Defend/d" + type.ToLower() + state);
		block3.sprite = Resources.Load<Sprite>("Defend/d" + type.ToLower() + state);
	}
}
