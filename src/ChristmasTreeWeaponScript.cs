/*
 * Raises a tree weapon out of the floor at the bottom of the camera view in three growing sprite
 * stages, then turns it into a burning hazard. Start schedules three coroutines: SwitchImage1 at
 * holdTime/2, MoveTree at holdTime, and BurnTree at destroyTime minus destroyPSTime.
 * OnCollisionEnter and TreeHitCoolDown share the hasCollided flag, so body-part contacts are
 * ignored while a cooldown runs.
 */
using UnityEngine;
using System.Collections;

public class ChristmasTreeWeaponScript : WeaponScript
{
	public GameObject ornaments;
	public float bossHitCoolDownTime =1;
	public string treeName2=string.Empty;
	public string treeName3=string.Empty;
	
	public float burnHitCoolDownTime = 0.2f;
	public float[] burningDamage = new float[]{1,1};
	public float[] burningCoinsPerHit = new float[]{1,1.5f};
	
	public AudioClip[] burnHitSound;
	public GameObject destroyTreePSPrefab;
	public AudioClip destroyTreeSound;
	public AudioClip[] moveTreeSound;
	
	public float destroyPSTime = 0.4f;//the time the tree is in the house touchins things before disappaering
	
	
	public float tree1Height=0.37f;
	public float tree2Height=0.54f;
	public float tree3Height=1.35f;
	
	public float shakeIntensity = 0.001f;
	public float shakeDecay = 0.001f;
	
	public float moveTime = 1;
	public float holdTime = 0.05f;
	
	protected float floorY = -1;
	
	
	//the animation of the tree slammjing into the ground
	public float treeAnimationOffset = 0.1f;
	public float treeAnimationOffsetTime = 0.05f;
	
	protected override void Start()
	{
		base.Start();
		// The floor is the bottom edge of an orthographic view centred on y 0, so an
		// orthographicSize of 1 gives floorY -1.
		floorY=0-PlayScene.instance.mainCamera.orthographicSize;
		
		
		float switchTime=destroyTime - destroyPSTime;//the time the tree is in the house touchins things before disappaering
		
		StartCoroutine("SwitchImage1",holdTime/2);
		StartCoroutine("MoveTree",holdTime);
		StartCoroutine("BurnTree",switchTime);
		
		
		PlayScene.instance.mainCameraScript.shakeCamera(shakeIntensity,shakeDecay);
		
		
		Vector3 toPos =theTransform.position;
		
		// This centre puts the whole first sprite under floorY, and fromPos rests its base on
		// floorY: with floorY -1 and tree1Height 0.37 the two y values are -1.185 and -0.815.
		toPos.y=-tree1Height/2+floorY;
		
		Vector3 fromPos =theTransform.position;
		
		fromPos.y=tree1Height/2+floorY;
	
		
		GHTool.Move(gameObject,toPos,fromPos,holdTime/2);
		
		gameObject.transform.position = fromPos;
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(!hasCollided)
		{
			GameObject iExplosionPrefab=null;
			if(iCollision.gameObject.tag==GHConst.TAG_BODY_PART)
			{
				hasCollided=true;
				
				iExplosionPrefab = GetExplosionPrefabOnBoss();
					
				GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
					
				// Only the BB weapon has this 20 percent branch, which sends damage with the extra
				// false argument and makes a living boss laugh.
				if(weaponID == WeaponID.BB && Random.value > 0.8f)
				{
					SendBossDamage(iCollision,false);
					if(!PlayScene.instance.GetBoss().IsBossDead())
					{
						PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Laugh, BossSound.ShortLaugh1);
					}
				}else
				{
					SendBossDamage(iCollision);
				}
				
				DoExplosion(iExplosionPrefab, explosionForce,  explosionTorque,  explosionRadius,  explosionUpwardMult, iCollision.transform.position);
				StartCoroutine("TreeHitCoolDown");
			}
		}
	}
	
	//a coodown to slow how much damage the player can do by banging into the boss's head with the tree all the time
	protected virtual IEnumerator TreeHitCoolDown()
	{
		yield return new WaitForSeconds(bossHitCoolDownTime);
		hasCollided=false;
	}
	
	protected virtual IEnumerator SwitchImage1(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		GHTool.SwitchImageTo(gameObject,treeName2);
		
		//move up to starting pos
		Vector3 oldPosition =theTransform.position;
		
		// Centring the taller second sprite here puts its top at floorY plus tree1Height, where
		// the first sprite's top was, before it slides up onto the floor.
		oldPosition.y=tree1Height-tree2Height/2+floorY;
	
		
		Vector3 newPosition =theTransform.position;
		
		newPosition.y=tree2Height/2+floorY;
		
		GHTool.Move(gameObject,oldPosition,newPosition,holdTime/2);
		
	}
	
	protected virtual IEnumerator MoveTree(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		GHTool.SwitchImageTo(gameObject,treeName3);
		
		if(weaponLevelInInt == 1 && Random.value > 0.5f)
		{
			ornaments.SetActive(true);
		}
		
		//set startPosition
		Vector3 newPosition =theTransform.position;
		
		// The third sprite starts with its top at floorY plus tree2Height, level with the second
		// sprite's top.
		newPosition.y=floorY-tree3Height/2+tree2Height;
		

		
		
		gameObject.transform.position = newPosition; //set the start position
		CapsuleCollider treeCollider = gameObject.GetComponent<CapsuleCollider>();
		
		if(treeCollider != null)
		{
			float treeHeight = treeCollider.height;
			treeCollider.enabled = true;
		}
	
		//do the final shove!
		Vector3 endPosition = newPosition;
		// The shove overshoots by treeAnimationOffset, and the tree drops back by that offset once
		// the move plus treeAnimationOffsetTime has passed, giving the slam.
		endPosition.y = floorY + tree3Height/2+treeAnimationOffset;
		GHTool.MoveTo(gameObject,endPosition,moveTime-holdTime);
		
		if(moveTreeSound != null)
		{
			GHTool.PlaySound(moveTreeSound, theTransform.position);
		}
		
		yield return new WaitForSeconds(moveTime-holdTime+treeAnimationOffsetTime);
		
		endPosition.y -= treeAnimationOffset;
		GHTool.MoveTo(gameObject,endPosition,treeAnimationOffsetTime);
	}
	
	protected virtual IEnumerator BurnTree(float destoryPSStart)
	{
		yield return new WaitForSeconds(destoryPSStart);
		damage=burningDamage;
		coinsPerHit=burningCoinsPerHit;
		woundID=WoundID.Burn;
		
		explosionSounds = burnHitSound;
		
		// The burn cooldown replaces bossHitCoolDownTime, and clearing hasCollided lets the
		// burning tree hit at once even mid-cooldown.
		bossHitCoolDownTime=burnHitCoolDownTime;
		hasCollided=false;
		
		if(destroyTreeSound != null)
		{
			GHTool.PlaySound(destroyTreeSound, theTransform.position);
		}
		
		if(destroyTreePSPrefab != null)
		{
			PlayScene.instance.InstantiateManagedGO(destroyTreePSPrefab, theTransform.position, Quaternion.identity);
		}
	}
}
