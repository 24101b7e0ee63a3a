/*
 * Steps a sprite through frames named spriteName plus a number, one frame each time AnimationRate
 * seconds of frame time build up. Looping restarts at minframe; otherwise the last frame stays
 * shown.
 */
using UnityEngine;

public class GHSpriteAnimationScript : MonoBehaviour
{
	public bool isAnimating = true;
	public string spriteName = string.Empty;
	
	public int minframe;
	public int maxframe;
	
	public bool isEndOfAnimation;
	public bool isLooping = true;
	
	public float AnimationRate = 1.0f;
	
	private tk2dSprite mySprite;
	
	public int currentFrame;
	
	private float timer;
	
	// Use this for initialization
	void Awake ()
	{
		mySprite = GetComponent<tk2dSprite>();
		currentFrame = minframe;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isAnimating)
		if(timer < AnimationRate)
		{
			timer += Time.deltaTime;
		}
		else
		{
			mySprite =  GetComponent<tk2dSprite>();
			timer = 0.0f;
			// maxframe+1 makes maxframe inclusive. With min 1 and max 3, frames 1, 2 and 3 show,
			// then a loop restarts at 1.
			if(currentFrame < (maxframe+1))
			{
				int spriteNumber = mySprite.GetSpriteIdByName(string.Empty + spriteName + currentFrame) ;
				mySprite.spriteId = spriteNumber;
				currentFrame++;
			}
			else if(isLooping)
			{
				currentFrame = minframe;
				int spriteNumber = mySprite.GetSpriteIdByName(string.Empty + spriteName + currentFrame) ;
				mySprite.spriteId = spriteNumber;
				currentFrame++;
			}
		}
	}
	
	/// <summary>
	/// Shows frame i without touching currentFrame, so the timed sequence resumes where it was.
	/// </summary>
	public void SetFrame(int i)
	{
		int spriteNumber = mySprite.GetSpriteIdByName(spriteName + i) ;
		mySprite.spriteId = spriteNumber;
	}
}
