/*
 * Fills a death panel's title, name, info text and head portrait loaded by id, and destroys the
 * panel's object when SurvOK is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeadMenu : MonoBehaviour
{
public Text deadname;
public Text  deadinfo;
public Text  deadtitle;
public Image  deadpic;

    
    public void SurvDead(string name, string id, string info, string title)
    {
    	deadtitle.text = title;
    	deadname.text = name;
    	deadinfo.text = info;
    	deadpic.sprite = Resources.Load <Sprite>("Characters/People/"+id+"/Head");
    }
    
    public void SurvOK()
    {
        Destroy(gameObject);
    }
}
