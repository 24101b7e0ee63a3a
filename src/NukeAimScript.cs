/*
 * Runs the aiming reticle that sits on a boss head. Each Update it follows the head and moves
 * timer up to launchDuration while isAiming is set, or back down to 0 otherwise. It also spins
 * three circles, reversed when not aiming, and slides three aim markers from start offsets to end
 * offsets in proportion to timer / launchDuration. SetOpacity fades the sprites and lights
 * counters as the timer grows. NuclearWeaponManagerScript starts and stops aiming and reads timer
 * to decide when a launch may fire.
 */
using UnityEngine;
using System.Collections;

public class NukeAimScript : MonoBehaviour 
{
	public float timer = 0;
	
	private float circle1RotateSpeed = -50;
	private float circle2RotateSpeed = 50;
	private float circle3RotateSpeed = -50;
	
	private float launchDuration = 3.5f;
	
	public bool isAiming = false;
	
	private Transform headTransform;
	private Transform theTransform;
	
	public Transform circle1;
	public Transform circle2;
	public Transform circle3;

	public Transform aim1;
	public Transform aim2;
	public Transform aim3;
	
	private float aimMoveSpeed = 50;
	private Vector3 aim1EndPos = new Vector3(0, .156f, 0);
	private Vector3 aim1BeginPos;
	
	private float aimDistance = 1.6f;
	
	public tk2dSprite[] allCounters;
	
	private Vector3 aim2EndPos = new Vector3(-0.1392911f, -0.08041987f, 0);
	private Vector3 aim2BeginPos;
	private Vector3 aim3EndPos = new Vector3(0.1374825f, -0.07937548f, 0);
	private Vector3 aim3BeginPos;
	
	public tk2dSprite[] allSprites;
	
	private void Start()
	{
		theTransform = transform;
		
		// Start offsets lie 120 degrees apart on a circle of radius aimDistance, less each end
		// offset. aim1 starts at (0, 1.444), aim3 at about (1.248, -0.721), and aim2 is aim3
		// mirrored in x.
		aim1BeginPos = new Vector3(0, aimDistance - aim1EndPos.y, 0);
		aim3BeginPos = new Vector3(aimDistance * Mathf.Sqrt(3) * 0.5f, aimDistance * (- 0.5f), 0);
		aim3BeginPos -= aim3EndPos;
		aim2BeginPos = aim3BeginPos;
		aim2BeginPos.x *= -1;
		
		// Every sprite starts fully transparent; null slots are skipped here and in SetOpacity.
		for (int i = 0; i < allSprites.Length; i++)
		{
			if (allSprites[i] == null)
			{
				continue;
			}
			
			Color iColor = allSprites[i].color;
			iColor.a = 0;
			allSprites[i].color = iColor;
		}
		
		aim1.position = aim1BeginPos;
		aim2.position = aim2BeginPos;
		aim3.position = aim3BeginPos;
	}
	
	
	private void Update()
	{
		FollowHeadTransform();
		
		if (isAiming == true)
		{
			// The timer is held within 0..launchDuration. It is raised or lowered by one frame
			// first and clamped on the following frame.
			if (timer >= launchDuration) 
			{
				timer = launchDuration;
			}
			else
			{
				timer += Time.deltaTime;
			}
		}
		else
		{
			if (timer <= 0)
			{
				timer = 0;
			}
			else
			{
				timer -= Time.deltaTime;
			}
		}
		
		float flip = 1;
		if (!isAiming)
		{
			flip = -1;
		}
		
		circle1.Rotate(new Vector3(0, 0, circle1RotateSpeed * Time.deltaTime * flip));
		circle2.Rotate(new Vector3(0, 0, circle2RotateSpeed * Time.deltaTime * flip));
		circle3.Rotate(new Vector3(0, 0, circle3RotateSpeed * Time.deltaTime * flip));
		
		// Linear slide: at timer 1.75 of 3.5, aim1 sits halfway, at y (1.444 + 0.156) / 2 = 0.8.
		aim1.localPosition = aim1BeginPos + (aim1EndPos - aim1BeginPos) * timer / launchDuration;
		aim2.localPosition = aim2BeginPos + (aim2EndPos - aim2BeginPos) * timer / launchDuration;
		aim3.localPosition = aim3BeginPos + (aim3EndPos - aim3BeginPos) * timer / launchDuration;
		
		
		SetOpacity(Time.deltaTime);
	}
	
	public void StartAiming(Transform iHeadTransform)
	{
		headTransform = iHeadTransform;
		
		isAiming = true;
		
		// 80% of starts show the sad face. Otherwise the rage face and laugh are used, but only
		// while the boss is alive.
		if (Random.value < 0.8f)
		{
			PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Sad);
		}
		else if (!PlayScene.instance.GetBoss().IsBossDead())
		{
			PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Rage, BossSound.LongLaugh);
		}
	}
	
	private void FollowHeadTransform()
	{
		if (headTransform != null)
		{
			Vector3 targetPos = headTransform.position;
			targetPos.z = -0.7f;
			theTransform.position = targetPos;
		}
	}
	
	public void StopAiming()
	{
		isAiming = false;
		PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Normal);
	}
	
	/// <summary>
	/// This is a coroutine, so it must be started with StartCoroutine to have any effect.
	/// </summary>
	public IEnumerator StopAimingSoon(float iTime)
	{
		yield return new WaitForSeconds(iTime);
		StopAiming();
	}
	
	private void SetOpacity(float iDeltaTime)
	{
		float opacityScale = 0.5f;
		// Alpha changes by 0.5 per second, so fading in to the 0.9 cap takes 1.8 s, and fading
		// back to 0 takes the same.
		opacityScale *= iDeltaTime;
		if (isAiming == true)
		{
			for (int i = 0; i < allSprites.Length; i++)
			{
				if (allSprites[i] == null)
				{
					continue;
				}
				
				Color iColor = allSprites[i].color;
				iColor.a += opacityScale;
				float iMax = 0.9f;
				if (iColor.a > iMax)
				{
					iColor.a = iMax;
				}
				allSprites[i].color = iColor;
			}
		}
		else
		{
			for (int i = 0; i < allSprites.Length; i++)
			{
				if (allSprites[i] == null)
				{
					continue;
				}
				
				Color iColor = allSprites[i].color;
				iColor.a -= opacityScale;
				if (iColor.a < 0)
				{
					iColor.a = 0;
				}
				allSprites[i].color = iColor;
			}
		}
		
		for (int i = 0; i < allCounters.Length; i++)
		{
			if (allCounters[i] == null)
			{
				continue;
			}
			int n = allCounters.Length;
			// Counter i is shown while i < progress * n. With 5 counters and timer 1.4 of 3.5,
			// that is 2, so counters 0 and 1 are lit. When not aiming, lit counters are never
			// re-lit, so they go out one by one as the timer falls.
			if (i >= timer / launchDuration * n)
			{
				allCounters[i].color = GHConst.COLOR_HIDDEN;
			}
			else if (isAiming == true)
			{
				allCounters[i].color = GHConst.COLOR_REGULAR;
			}
		}
	}
}
