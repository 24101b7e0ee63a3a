/*
 * Holds settings for the camera following the boss: bounds, clamp limits, per-axis follow and
 * parallax switches, and parallax backgrounds. On iPad-ratio screens, Start shrinks the horizontal
 * boss bound by 20%, so 1 becomes 0.8.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour
{
    public float bossBoundX = 1;
    public float bossBoundY = 1;
    public float minX = -1.5f, maxX = 1.5f;
    public float minY = -1f, maxY = 1f;
    public bool followX = true;
    public bool followY = true;
    public bool parallaxX = true;
    public bool parallaxY = true;

    public float widerBossBoundX = 0;
    public float widerBossBoundY = 0;
    public ParallaxObjectScript[] backgroundParralaxObjects;

    // Use this for initialization
    void Start () {
        if(GameModel.screenRatio == ScreenRatio.iPad){
            bossBoundX *= 0.8f;
        }
    }

    //Not Used
    void KeepInBounds(){
    }
}
