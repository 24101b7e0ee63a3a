/*
 * Drives a spring-loaded boxing glove that jabs at the boss in an endless cycle. Start sorts the
 * lattice bones by the number in their names. DelayShowShort (retract) and DelayShowLong (extend)
 * then start each other in turn, tweening the bones, glove and trigger and deciding when a bigger
 * punch comes. OnTriggerEnter lands at most one hit per extension, using the isPunching and hasHit
 * flags those coroutines set. The manager calls MoveAndLook while the touch moves, and sets the
 * static flip flag so that the next call re-picks which way the glove faces.
 */
using UnityEngine;
using System.Collections;

public class BGEWeaponScript : SlashWeaponScript
{
	/// <summary>
	/// Shared by every instance: the manager sets it on a new touch, and the first MoveAndLook
	/// after that clears it once it has re-mirrored the glove.
	/// </summary>
	public static bool flip = true;

	private bool flipped;
	public float tweenTime = 0.125f;
	public float backTweenMulti = 4f;
	public float BetweenTween = 0.2f;
    public bool randomSwings;
    public GameObject[] knockOutOfBoss;
	protected Transform bossHead;
	protected Transform BGETran;
	protected BossScript boss;

	protected CapsuleCollider TriggerCollider;

	// All bones would be the same value
	protected Transform[] AllBones;
	/// <summary>
	/// Lattice bones in the order of the number in their names, with the root, Glove, Trigger, Tip
	/// and Handle left out.
	/// </summary>
	protected Transform[] SortedBones;
	/// <summary>
	/// Jabs since the last big punch; a big one can only be rolled once this reaches 3.
	/// </summary>
	private int jabCount;

	/// <summary>
	/// True while the glove extends; hasHit then blocks further hits until the next extension.
	/// </summary>
	protected bool isPunching;	
	protected bool hasHit;
	
	protected bool theBigOne;
	
	public AudioClip[] swingOut;
	public AudioClip[] theBigSound;
	
	public GameObject GloveGO;
	public GameObject HandleGO;
	
	public Transform Glove;
	public Transform Trigger;
	public Transform Tip;
	public Transform Handle;

	protected override void Start ()
	{
		base.Start();
		bossHead = PlayScene.instance.GetBossHeadTransform();
		BGETran = gameObject.transform;

		isPunching = false;
		hasHit = false;
		theBigOne = false;

		TriggerCollider = GetComponent<CapsuleCollider>();
		// Level 0 waits twice as long between jabs, so 0.2 becomes 0.4.
		if (weaponLevelInInt == 0)
		{
			BetweenTween *= 2f;
		}

		AllBones = GetComponentsInChildren<Transform>();

		// Five fewer than all transforms: the root, which comes first and is skipped by the loop
		// starting at 1, plus Glove, Trigger, Tip and Handle.
		SortedBones = new Transform[AllBones.Length - 5];
		
		for (int i = 1; i<AllBones.Length; i++)
		{
			if(AllBones[i] != Glove && AllBones[i]!=Trigger && AllBones[i] != Tip && AllBones[i] != Handle )
			{
				// The text after the fifth character, up to the first 'P', is parsed as a 1-based
				// slot, so a parsed 3 is stored at index 2.
				string currName = AllBones[i].name.Substring(5);
				string numIndex = currName.Remove(currName.IndexOf('P'));
				int tempIndex = int.Parse(numIndex);

				SortedBones[tempIndex-1] = AllBones[i];
			}
		}

		// Starts the retract/extend cycle; each coroutine schedules the other.
		StartCoroutine("DelayShowShort", 0.1f);
	}

    protected override void OnTriggerEnter(Collider icollider)
    {
        // Only the first body part touched during an extension takes damage; hasHit is set at the
        // end of this block.
        if (isPunching && 
            !hasHit && 
            explosionPSOnBossPrefab != null &&
            icollider.tag == GHConst.TAG_BODY_PART && 
            bossHead != null)
        {
			SendBossDamage(icollider);
			
			Vector3 pos = Tip.position;
			
			if (explosionPSInFrontOfBoss)
			{
				pos.z = -0.7f;
			}
			
			PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[weaponLevelInInt],
			                                        pos,
			                                        Quaternion.identity);

			// The push points from the glove toward the boss head.
			Vector3 force = (bossHead.position - BGETran.position).normalized;

			// Big punch: a 13% chance to stun, an upward lift, and in rated-R mode while the boss
			// lives a 10% roll that knocks an object out (80%) or severs the head for one second
			// (20%).
			if (theBigOne)
			{
				BossScript boss = PlayScene.instance.GetCurrentBoss();
				if (boss != null)
				{
					if(Random.value < .13f)
					{
						boss.PlayDizzyAction();
					}
				}

				GHTool.PlaySound(theBigSound, Tip.position);
				force.y += 1;

				if(GameModel.IsRatedR() && boss.IsBossDead() != true)
				{

					if(Random.value >= .9f)
					{
						if(Random.value <= .8f)
						{
							PlayScene.instance.GetBoss().KnockOutOfBoss(knockOutOfBoss[0]);
						}
						else
						{
							BS.SeverBossLimb(BodyPartType.Head);
							StartCoroutine(PutHeadBack());
						}
					}

					icollider.gameObject.rigidbody.AddForce(force*5000);
				}
				else
				{
					icollider.gameObject.rigidbody.AddForce(force*15000);
				}

				icollider.gameObject.rigidbody.AddTorque(Vector3.back*10);
			}
			else
			{
				GHTool.PlaySound(explosionSounds, Tip.position);
				icollider.gameObject.rigidbody.AddForce(force*5000);
			}
			hasHit = true;
        }
    }
    
    protected IEnumerator PutHeadBack()
	{
		// Reattaches the severed head one second later.
		yield return new WaitForSeconds(1f);
		
		BS.AttachBossLimbs();
	}
    
    
    protected override void Update()
	{
		base.Update();

		if (TriggerCollider != null && Glove != null)
		{
			// Keeps the trigger capsule on the glove as the bones tween it out and back.
			TriggerCollider.center = Glove.localPosition;
		}

		// Re-fetches the boss and its head whenever either is missing.
		if (bossHead == null || boss == null)
		{
			boss = PlayScene.instance.GetBoss();
			if (boss != null)
			{
				bossHead = boss.head.transform;
			}
		}
		
	}

	public void MoveAndLook(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos)
	{
		if(bossHead == null)
		{
			return;
		}
		
		// Vector from the glove to the boss head; its x sign picks the facing side, and it also
		// aims the glove.
		Vector3 transform = bossHead.position - BGETran.position;

		// Calculate the Flip
		if(flip == true)
		{
			// RESET THE ROTATION
			base.transform.rotation = Quaternion.identity;

			if(transform.x > 0)
			{
				flipped = true;
			}
			else
			{
				flipped = false;
			}
			
			flip = false;
			
			Vector3 Scale = GloveGO.transform.localScale;
			Vector3 HScale = HandleGO.transform.localScale;
			
			Vector3 GPos = GloveGO.transform.localPosition;
			Vector3 HPos = HandleGO.transform.localPosition;
			
			// A boss to the right gives negative x scale, otherwise positive; the sign checks keep
			// a repeated flip from toggling the scale back.
			if(flipped)
			{
				if(Scale.x > 0)
				{
					Scale.x *=-1;
				}
				
				if(HScale.x > 0)
				{
					HScale.x *=-1;
				}
				GPos.x = .023f;
				HPos.x = .073f;
			}
			else
			{
				if(Scale.x < 0)
				{
					Scale.x *=-1;
				}
				
				if(HScale.x < 0)
				{
					HScale.x *=-1;
				}
				GPos.x = .046f;
				HPos.x = 0f;
			}
			
			GloveGO.transform.localPosition = GPos;
			HandleGO.transform.localPosition = HPos;
			GloveGO.transform.localScale = Scale;
			HandleGO.transform.localScale = HScale;
		}
		

		// Faces the boss about the view axis by dropping the x and y quaternion parts.
		Quaternion lookRotation = Quaternion.LookRotation(transform, new Vector3(0,0,-1));
		lookRotation.x = 0;
		lookRotation.y = 0;
		base.transform.rotation = lookRotation;
		
		// Target is the touch point pushed 0.21 toward the boss, at z -0.54; lerping halfway on
		// each call smooths the follow.
		Vector3 newPos = iEndedPos;
		newPos.x += transform.normalized.x*0.21f;
		newPos.y += transform.normalized.y*0.21f;
		newPos.z = -0.54f;
		
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, 
		                                             newPos,
		                                             .5f);
	}
	
	/// <summary>
	/// Tweens a bone's local y by iAddPos and its rotation to iLocAng, both over tweenTime.
	/// </summary>
	public void RotAndPosBones(Transform iBone, Vector3 iLocAng, float iAddPos)
	{
		// POS
		Vector3 temp = iBone.localPosition;
		temp.y += iAddPos;
		GHTool.MoveTo(iBone.gameObject, temp, tweenTime);
		
		// ROT
		Quaternion rot = Quaternion.identity;
		rot.eulerAngles = iLocAng;
		GHTool.RotateTo(iBone.gameObject, rot.eulerAngles, tweenTime);
	}
	
	private IEnumerator DelayShowShort(float sleep)
	{
	    yield return new WaitForSeconds(sleep);
	    
	    hasHit = true;
	    isPunching = false;
	    
		Vector3 TopLocAng 		= new Vector3(0f, 0f, 80f);
		Vector3 BottomLocAng 	= new Vector3(0f, 0f, -80);
		float addY = -.03f;


		// Even bones shift by addY*(i+1) and odd ones by addY*i, so bones move in pairs: bones 0
		// and 1 move -0.03, and bones 2 and 3 move -0.09.
		for (int i = 0; i<SortedBones.Length; i++)
		{
			if(i%2 == 0)
			{
				RotAndPosBones(SortedBones[i], TopLocAng, addY*(i+1));
			}
			else
			{
				RotAndPosBones(SortedBones[i], BottomLocAng, addY*i);
			}
		}

		Vector3 GloveLocPos = Glove.localPosition;
		// The glove moves 21 steps of addY, which is -0.63 here.
		GloveLocPos.y += addY*21f;

		GHTool.MoveTo(Glove.gameObject, GloveLocPos, tweenTime);

		if(theBigOne)
		{
			Vector3 reset = Vector3.one;
			
			if(flipped)
			{
				reset.x = -1;
			}
			// Shrinks a big glove back to normal size, keeping its mirror.
			GHTool.ScaleTo(GloveGO, reset, tweenTime);
		}

		Vector3 TriggerLocPos 	= Trigger.localPosition;
		// addY is negative here, so the trigger moves 0.03 up.
		TriggerLocPos.y-=addY;

		GHTool.MoveTo(Trigger.gameObject, TriggerLocPos, tweenTime/2);

		// After 3 jabs, level 1 tries a 20% roll and then a 5% one; other levels try only the 5%
		// roll.
		if (jabCount >= 3)
		{
			if (weaponLevelInInt == 1 && Random.value > .8f)
			{
				theBigOne = true;
				jabCount = 0;
			}
			else if (Random.value > .95f)
			{
				theBigOne = true;
				jabCount = 0;
			}
			else
			{
				theBigOne = false;
			}
		}
		else
		{
			theBigOne = false;
		}

		if(jabCount < 3 || theBigOne != true || Random.value > .5)
		{
			jabCount++;

			// With defaults the glove stays retracted for 0.125 + 0.1 = 0.225 s.
			StartCoroutine("DelayShowLong", tweenTime + BetweenTween/2f);
		}
		else
		{
			StartCoroutine("DelayShowLong", tweenTime + BetweenTween*3);
		}
	}


	private IEnumerator DelayShowLong(float sleep)
	{
	    yield return new WaitForSeconds(sleep);
		hasHit = false;
		isPunching = true;
		
		// On Release
		// Reset the collider trigger so it can activate the OnTrigger functions again

		gameObject.collider.enabled = false;
		gameObject.collider.enabled = true;

		Vector3 TopLocAng 	    = new Vector3(0f, 0, 30);
		Vector3 BottomLocAng 	= new Vector3(0,0, -30);

	    float addY = .03f;
		// Same pairing as in retraction but with +0.03 and ±30 degrees, so bones 0 and 1 rise 0.03
		// and bones 2 and 3 rise 0.09.
		for (int i = 0; i<SortedBones.Length; i++)
		{
			if (i%2 == 0)
			{
				RotAndPosBones(SortedBones[i],
				               TopLocAng,
				               addY*(i+1));
			}
			else
			{
				RotAndPosBones(SortedBones[i], 
				               BottomLocAng, 
				               addY*i);
			}
		}

		Vector3 GloveLocPos = Glove.localPosition;
		GloveLocPos.y += addY*21;
		
		GHTool.MoveTo(Glove.gameObject, GloveLocPos, tweenTime);
		
		if(theBigOne)
		{
			// A big punch doubles the glove's size, mirrored on x when flipped.
			Vector3 scaleUp = Vector3.one*2;
			
			if(flipped)
			{
				scaleUp.x*=-1;
			}
			
			GHTool.ScaleTo(GloveGO, scaleUp, tweenTime);
		}

		Vector3 TriggerLocPos   = Trigger.localPosition;
		TriggerLocPos.y-=addY;

		GHTool.MoveTo(Trigger.gameObject, TriggerLocPos, tweenTime/2);
		
		GHTool.PlaySound(swingOut, Tip.position);

		// A big punch stays out for tweenTime plus three times BetweenTween, 0.725 s with
		// defaults, instead of 0.325 s.
		if(theBigOne)
		{
			StartCoroutine("DelayShowShort", tweenTime + BetweenTween*3);
		}
		else
		{
			StartCoroutine("DelayShowShort", tweenTime + BetweenTween);
		}
	}

	/// <summary>
	/// True only during the extension phase.
	/// </summary>
	public bool isBGEPunching()
	{
		return isPunching;
	}
}
