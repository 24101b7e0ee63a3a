/*
 * Sends a touch on one of the custom-boss editor buttons to the image cropper it belongs to. Only
 * the start of a touch acts, and nothing happens without a cropper. Crop, rotate and costume
 * buttons call the cropper. Camera and album buttons show a loading screen, ask the native plugin
 * for a photo and destroy the cropper's object.
 */
using UnityEngine;

public class CustomBossButtonScript : MonoBehaviour
{
    public ButtonType buttonType;

    public CustomBossImageCropperScript customBossImageCropperScript;

    /// <summary>
    /// TextureMesh and Other have no action in TouchAction.
    /// </summary>
    public enum ButtonType : int 
    { 
        CropButton, 
        RotateButton, 
        TextureMesh,
        Other,
        CameraButton,
        CostumeButton,
        AlbumButton
    }

    /// <summary>
    /// Virtual so subclasses can replace the touch handling; the position arguments are not used
    /// here.
    /// </summary>
    public virtual void TouchAction(GameObject iTouchedGO, int index, Vector3 iBeganPos, Vector3 iCurrentPos, TouchType iTouchType)
    {
        if (iTouchType == TouchType.OnBegan)
        {
            if (customBossImageCropperScript != null)
            {
                if (this.buttonType == ButtonType.CropButton)
                {
                    customBossImageCropperScript.Crop();
                }
                else if(this.buttonType == ButtonType.RotateButton)
                {
                    customBossImageCropperScript.Rotate();
                }
                else if (this.buttonType == ButtonType.CostumeButton)
                {
                    customBossImageCropperScript.SwitchCostume();
                }
                else if (this.buttonType == ButtonType.CameraButton)
                {
                    PlayScene.instance.CreateLoadingScreen();

                    GHPlugin.GetCameraPhotoPath();
                    Destroy(customBossImageCropperScript.gameObject);
                }
                else if (this.buttonType == ButtonType.AlbumButton)
                {
                    PlayScene.instance.CreateLoadingScreen();

                    GHPlugin.GetPhotoAlbumPath();
                    Destroy(customBossImageCropperScript.gameObject);
                }
            }
        }
    }
}
