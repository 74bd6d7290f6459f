/*
 * Handles press-and-hold on buttons named BulletsPlus, BulletsMinus, MedsPlus or MedsMinus: a
 * press calls the single-step RaidMenu method, and holding past half a second calls the matching
 * method ending in 10 every frame until release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlusMinus : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public RaidMenu raidmenu;
    private bool status = false;
    private float oneclick;

    private void Update()
    {
        // Fires once per frame after the delay, so the repeat rate follows frame rate; any other
        // object name does nothing.
        if (status && Time.time > oneclick)
        {
            switch (gameObject.name)
            {
                case "BulletsPlus":
                    raidmenu.BulletsPlus10();
                    break;
                case "BulletsMinus":
                    raidmenu.BulletsMinus10();
                    break;
                case "MedsPlus":
                    raidmenu.MedsPlus10();
                    break;
                case "MedsMinus":
                    raidmenu.MedsMinus10();
                    break;
            }
        }
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // The guard stops a second down event during a hold from pushing the delay back.
        if (!status) { oneclick = Time.time + 0.5f; }
        status = true;
        switch (gameObject.name)
        {
            case "BulletsPlus":
                raidmenu.BulletsPlus();
                break;
            case "BulletsMinus":
                raidmenu.BulletsMinus();
                break;
            case "MedsPlus":
                raidmenu.MedsPlus();
                break;
            case "MedsMinus":
                raidmenu.MedsMinus();
                break;
        }


    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        status = false;
    }
}
