/*
 * Drives one stage's icon on the map from its StageInfo state. Start sets the look once: hidden
 * when unavailable, dimmed with lockedColour when locked, and while constructing a tint blended
 * toward white by elapsed time, plus a progress icon. Update keeps advancing that tint and icon
 * while isConstructing is set, and unlocks the stage when progress reaches 1. Panels call
 * updateStageState after changing the state, or doInstantBuyAnimation after a diamond purchase.
 * The objects in objectsToDisable are dimmed while the stage is closed and restored when it opens.
 */
using UnityEngine;
using System.Collections;

public class MapStageScript : MonoBehaviour
{
	public GameObject constructingPrefab = null;
	
	/// <summary>
	/// Set whenever a construction icon is spawned; Update does work only while it is true.
	/// </summary>
	private bool isConstructing = false;
	
	public GameObject instantBuyPSPrefab = null;
	public GameObject buildNowIcon = null;
	public SpriteText buildNowText = null;

	public  GameObject[] objectsToDisable;
	
	public StageID stageID = StageID.None;
	
	/// <summary>
	/// Tint for a stage that is not open yet; construction progress blends from this toward white.
	/// </summary>
	private Color lockedColour = new Color(0.3f, 0.3f, 0.3f, 0.7f);
	// Use this for initialization
	void Start () 
	{
		SetFont();
		StageInfo stageInfo = GameModel.instance.GetStageInfo(stageID);
		
		if(stageInfo != null)
		{
			if(stageInfo.stageState == StageState.Unavailable)
			{
				// A stage with no required stage, or whose required stage is unlocked, is made
				// available here; the info is read again so the checks below see its new state.
				if(stageInfo.reqStage == StageID.None || GameModel.instance.GetStageInfo(stageInfo.reqStage).stageState == StageState.Unlocked)
				{
					GameModel.instance.GetStageInfo(stageID).MakeStageAvailable();
					stageInfo = GameModel.instance.GetStageInfo(stageID);
				}
				else
				{
					tk2dSprite theSprite = GetComponentInChildren<tk2dSprite>();
					if(theSprite != null)
					{
						// Vector4.zero converts to a fully transparent color, which hides the
						// icon.
						theSprite.color = Vector4.zero;
					}
				}
				DisableObjects();
			}
			
			if(stageInfo.stageState == StageState.Locked)
			{
				tk2dSprite theSprite = GetComponentInChildren<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = lockedColour;
				}
				// The build-now badge is made visible only when the player meets reqLevel;
				// otherwise it keeps the color it already has.
				if(stageInfo.reqLevel <= GameModel.instance.playerInfo.level)
				{
					Debug.Log(stageInfo.GetStageName() + " show build now icon");
					if(buildNowIcon != null)
					{
						tk2dSlicedSprite thebg = buildNowIcon.GetComponent<tk2dSlicedSprite>();
						SpriteText thetext = buildNowIcon.GetComponentInChildren<SpriteText>();
						
						if(thetext != null && thebg != null)
						{
							thebg.color = Color.white;
							thetext.Color = Color.white;
							thetext.Text = Localization.GetLocalizedString(98);
						}
					}
				}
				DisableObjects();
			}
			else if(stageInfo.stageState == StageState.Constructing)
			{
				Color curColor = Color.white - lockedColour;
				// Progress is elapsed seconds over total seconds. For example, 30 s into a 120 s
				// build gives 0.25, so the tint is 0.3 + 0.7 * 0.25 = 0.475 per color channel with
				// alpha 0.775. Progress is not clamped here; a value of 1 or more is completed by
				// Update on its next frame.
				float progress = (float)((GameModel.instance.GetCurrentDateTime() - stageInfo.constructionStartTime).TotalSeconds / stageInfo.constructionDuration.TotalSeconds);
				curColor = curColor * progress;
				
				tk2dSprite theSprite = GetComponentInChildren<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = lockedColour + curColor;
				}
				
				if(constructingPrefab != null)
				{
					// Spawned 0.01 units back on z and parented to this icon, so Update and
					// updateStageState can find it with GetComponentInChildren.
					GameObject icon =  Instantiate(constructingPrefab, transform.position + Vector3.back * 0.01f, transform.rotation) as GameObject;
					icon.transform.parent = transform;
					icon.GetComponent<ConstructionIconScript>().SetProgress(progress);
				}
				isConstructing = true;
				DisableObjects();
			}
		}
	}
	
	private void SetFont()
	{
		if(buildNowText != null)
		{
			FontModel fm = GameModel.instance.fontModel;
			fm.SetMapPulsateBuildNowFont(buildNowText);
		}
		
	}
	// Update is called once per frame
	void Update () 
	{
		if(isConstructing)
		{
			Color curColor = Color.white - lockedColour;
			StageInfo stageInfo = GameModel.instance.GetStageInfo(stageID);
			if(stageInfo != null)
			{
				float progress = (float)((GameModel.instance.GetCurrentDateTime() - stageInfo.constructionStartTime).TotalSeconds / stageInfo.constructionDuration.TotalSeconds);
				curColor = curColor * progress;
				
				tk2dSprite theSprite = GetComponentInChildren<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = lockedColour + curColor;
				}
				ConstructionIconScript cis = GetComponentInChildren<ConstructionIconScript>();
				if(cis != null)
				{
					cis.SetProgress(progress);
				}
				
				// At full progress the stage unlocks, the progress icon is removed and the
				// disabled objects come back. Clearing isConstructing first keeps this block from
				// running again on the next frame.
				if(progress >= 1)
				{
					isConstructing = false;
					
					if(cis != null)
					{
						Destroy(cis.gameObject);
					}
					GameModel.instance.GetStageInfo(stageID).UnlockAfterConstruction();
					
					if(instantBuyPSPrefab != null)
					{
						Instantiate(instantBuyPSPrefab, transform.position, Quaternion.identity);
						GHTool.PlaySound(Sound.soundGetItem);
					}
					EnableObjects();
				}
			}
		}
	}

	/// <summary>
	/// Redraws the icon from the stage's current state after a panel has changed it. Unlike Start,
	/// it never disables objects, and for Unlocked it also ends any running construction.
	/// </summary>
	public void updateStageState()
	{
		StageInfo stageInfo = GameModel.instance.GetStageInfo(stageID);
		if(stageInfo != null)
		{
			if(stageInfo.stageState == StageState.Locked)
			{
				tk2dSprite theSprite = GetComponentInChildren<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = lockedColour;
				}
			}
			else if(stageInfo.stageState == StageState.Constructing)
			{
				if(buildNowIcon != null)
				{
					// The build-now badge is removed for good once building starts.
					Destroy(buildNowIcon);
				}
				
				Color curColor = Color.white - lockedColour;
				float progress = (float)((GameModel.instance.GetCurrentDateTime() - stageInfo.constructionStartTime).TotalSeconds / stageInfo.constructionDuration.TotalSeconds);
				curColor = curColor * progress;
				
				tk2dSprite theSprite = GetComponentInChildren<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = lockedColour + curColor;
				}
				
				if(constructingPrefab != null)
				{
					GameObject icon =  Instantiate(constructingPrefab, transform.position + Vector3.back * 0.01f, transform.rotation) as GameObject;
					icon.transform.parent = transform;
					icon.GetComponent<ConstructionIconScript>().SetProgress(progress);
				}
				
				isConstructing = true;
			}
			else if(stageInfo.stageState == StageState.Unavailable)
			{
				tk2dSprite theSprite = GetComponentInChildren<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = Vector4.zero;
				}
			}
			else if(stageInfo.stageState == StageState.Unlocked)
			{
				// Only an icon that was constructing has a progress icon to remove.
				if(isConstructing)
				{
					isConstructing = false;
					
					ConstructionIconScript cis = GetComponentInChildren<ConstructionIconScript>();
					if(cis != null)
					{
						Destroy(cis.gameObject);
					}
				}
				
				tk2dSprite theSprite = GetComponentInChildren<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = Color.white;
				}
				
				EnableObjects();
			}
		}
	}
	/// <summary>
	/// Starts a one-second fade to white, spawns the purchase effect at the icon and removes the
	/// build-now badge; the disabled objects come back when the fade ends.
	/// </summary>
	public void doInstantBuyAnimation()
	{
		StartCoroutine(instantBuyAnimationHelper(1f));
		if(instantBuyPSPrefab != null)
		{
			Instantiate(instantBuyPSPrefab, transform.position, Quaternion.identity);
			GHTool.PlaySound(Sound.soundGetItem);
		}
		if(buildNowIcon != null)
		{
			Destroy(buildNowIcon);
		}
	}
	protected IEnumerator instantBuyAnimationHelper(float time)
	{
		tk2dSprite mySprite = GetComponentInChildren<tk2dSprite>();
		Color difference = Color.white - mySprite.color;
		Color original = mySprite.color;
		int iterations = 50;
		for(int i = 0; i < iterations; i++)
		{
			// Step i sets the original color plus i/50 of the gap to white; with time 1, each of
			// the 50 steps waits 0.02 s.
			mySprite.color = original + difference * i / iterations;
			yield return new WaitForSeconds(time / iterations);
		}
		EnableObjects();
	}
	public bool getIsConstructing()
	{
		return isConstructing;
	}
	/// <summary>
	/// Each listed object may carry any mix of sprite, FadeScript and ParticleSystem. Whichever are
	/// present are dimmed or stopped, and null entries are skipped. EnableObjects reverses each of
	/// these steps.
	/// </summary>
	protected void DisableObjects()
	{
		if(objectsToDisable.Length > 0)
		{
			foreach (GameObject theObject in objectsToDisable) 
			{
				if(theObject == null) continue;

				tk2dSprite theSprite = theObject.GetComponent<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = lockedColour;
				}
				FadeScript theFade = theObject.GetComponent<FadeScript>();
				if(theFade != null)
				{
					theFade.enabled = false;
				}
				ParticleSystem thePS = theObject.GetComponent<ParticleSystem>();
				if(thePS != null)
				{
					thePS.enableEmission = false;
				}
			}
		}
	}
	protected void EnableObjects()
	{
		if(objectsToDisable.Length > 0)
		{
			foreach (GameObject theObject in objectsToDisable) 
			{
				if(theObject == null) continue;
				
				tk2dSprite theSprite = theObject.GetComponent<tk2dSprite>();
				if(theSprite != null)
				{
					theSprite.color = Color.white;
				}
				FadeScript theFade = theObject.GetComponent<FadeScript>();
				if(theFade != null)
				{
					theFade.enabled = true;
				}
				ParticleSystem thePS = theObject.GetComponent<ParticleSystem>();
				if(thePS != null)
				{
					thePS.enableEmission = true;
					thePS.Play();
				}
			}
		}
	}
}
