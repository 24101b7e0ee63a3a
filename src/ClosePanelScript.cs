/*
 * Closes a popup: pressing its close button optionally plays a click sound, then destroys the
 * whole panel object this script sits on.
 */
using UnityEngine;

public class ClosePanelScript : MonoBehaviour
{
    public tk2dButton closeButton;
    public bool playSound;

    private void Start()
    {
        this.closeButton.ButtonPressedEvent += ClosePanelDelegate;
        // The button's hit tests use the HUD camera.
        this.closeButton.viewCamera = PlayScene.instance.HUDCamera;
    }

    public void ClosePanelDelegate(tk2dButton iSender)
    {
        if (this.playSound)
        {
            GHTool.PlaySound(Sound.soundButtonClick);
        }

        Destroy(this.gameObject);
    }
}
