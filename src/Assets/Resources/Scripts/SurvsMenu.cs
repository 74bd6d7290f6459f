/*
 * Opens the gun-change screen for one survivor. After a click sound it enables ChangeGunCanvas and
 * copies this row's name, gun and gun-level texts into ChangeGun, and only then calls LoadGuns so
 * that it sees them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurvsMenu : MonoBehaviour {

    public Image headicon;
    public Text survname;
    public Text gun;
    public Text gunlvl;
    public Text btext;

    public Canvas cgcanvas;
    public ChangeGun cgun;

    public void ChangeGun() {
        GameObject.Find("Main Camera").GetComponent<InGameUI>().click.Play();
        cgun = GameObject.Find("ChangeGunCanvas").GetComponent<ChangeGun>();
        cgcanvas = GameObject.Find("ChangeGunCanvas").GetComponent<Canvas>();
        cgcanvas.enabled = true;
        cgun.survname = survname.text;
        cgun.survgunlvl = gunlvl.text;
        cgun.survgun = gun.text;
        cgun.LoadGuns();
    }
}
