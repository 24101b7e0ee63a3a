/*
 * Shows construction progress by stretching the bar sprite's x scale; SetProgress(0.5) draws it
 * half wide.
 */
using UnityEngine;

public class ConstructionIconScript : MonoBehaviour
{
    public tk2dSprite progressBar;

    public void SetProgress(float percentage)
    {
        Vector3 tempScale = Vector3.one;
        tempScale.x = percentage;

        progressBar.scale = tempScale;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
