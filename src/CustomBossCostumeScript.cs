/*
 * Prepares the boss for a custom face. On start it parks itself off screen, notes whether a saved
 * face image exists and applies the saved costume. When destroyed, it moves its face object onto
 * the current boss head, shrinks the head and hides the hair, accessory and expression.
 */
using System.IO;
using UnityEngine;

public class CustomBossCostumeScript : MonoBehaviour
{
    public GameObject face;

    private bool allowCustomBoss = false;

    private void Start()
    {
        // The negated off-screen constant keeps this object out of view.
        this.transform.position = -GHConst.POS_OFF_SCREEN;

        if (File.Exists(GameModel.instance.playerInfo.CUSTOM_FACE_PATH))
        {
            this.allowCustomBoss = true;
        }

        PlayScene.instance.SwitchBoss(GameModel.instance.playerInfo.customBossCostume);
    }

    private void OnDestroy()
    {
        if (this.allowCustomBoss)
        {
            BossScript bossScript = PlayScene.instance.GetBoss();

            if (bossScript != null && face != null)
            {
                // Runs only when a saved face existed at start and both the boss and the face are
                // present.
                bossScript.bossID = BossID.BossCustom;

                bossScript.head.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                this.face.transform.parent = bossScript.head.transform;
                this.face.transform.localPosition = new Vector3(0f, 0f, -0.02f);

                bossScript.head.hairGO.SetActive(false);
                bossScript.head.faceAccessoryGO.SetActive(false);
                bossScript.head.expressionSprite.gameObject.SetActive(false);
            }
        }
    }
}
