/*
 * One row of a score table. In Start it loads the head sprite from headid, so headid must be set
 * before the row's first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Record : MonoBehaviour {

    public Text pos;
    public Text playername;
    public Text days;
    public Text killed;
    public Text died;
    public Text score;
    public Image head;
    public int headid;

    // Shows that player's head on the row
    void Start () {
        head.sprite = Resources.Load<Sprite>("Characters/People/" + headid + "/Head");
    }
}
