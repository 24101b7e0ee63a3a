/*
 * Plays a frame-by-frame tk2d sprite animation by switching the sprite to spriteName followed by a
 * frame number. It runs from minframe through maxframe inclusive, advancing one frame each time
 * AnimationRate seconds have built up.
 */
using UnityEngine;

public class SpriteAnimationScript : MonoBehaviour {
	public int minframe;
	public int maxframe;	
	public bool isEndOfAnimation;
	private tk2dSprite mySprite;
	public float AnimationRate = 1;
	public bool isAnimating = true;
	public string spriteName = string.Empty;
	public int currentFrame = 0;
	private float timer = 0;
	public bool isLooping = true;
	
	void Awake(){
		mySprite = this.GetComponent<tk2dSprite>();
		currentFrame = minframe;
	}
	
	
	void Update () {		
		if (isAnimating){
			if (timer < AnimationRate){
				timer += Time.deltaTime;
			}
			else{
				timer = 0;
				
				// With spriteName "run", minframe 1 and maxframe 3, it shows run1, run2, run3,
				// then wraps to run1 if isLooping; otherwise it stays on run3.
				if (currentFrame < maxframe + 1){		
					int currentSprite = mySprite.GetSpriteIdByName(spriteName + currentFrame);											
					mySprite.spriteId = currentSprite;
					currentFrame+=1;
				}
				else{
					if (isLooping){
						currentFrame = minframe;
						int currentSprite = mySprite.GetSpriteIdByName(spriteName + currentFrame);
						mySprite.spriteId = currentSprite;
						currentFrame+=1;
					}
				}

				
			}
		}
	}
	
	/// <summary>
	/// Shows frame i without changing currentFrame.
	/// </summary>
	public void SetFrame(int i){
		
		int currentSprite = mySprite.GetSpriteIdByName(spriteName + i);		
		mySprite.spriteId = currentSprite;
	}
}
