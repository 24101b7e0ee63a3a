/*
 * Grenade variant that shows its fuse burning: a sparks object slides along the fuse over 3
 * seconds while the fuse sprites are hidden one by one across explosionTime. On explosion it
 * scatters a half ring of snowballs and, at weapon level 1, launches a carrot weapon toward the
 * boss's head before running the base explosion.
 */
using UnityEngine;
using System.Collections;

public class SnowmanWeaponScript : GrenadeWeaponScript
{
	public GameObject sparks;
	public GameObject SnowballPrefab;
	public GameObject CarrotPrefab;
	public Transform FuseEnd;
	public tk2dSprite[] fuse;
	public int SnowballsToSpawn = 10;
	private Vector3 InitPos = Vector3.zero;
	private float InitTime;
	
	protected override void Start()
	{
		InitPos = sparks.transform.localPosition;
		InitTime = Time.time;
		StartCoroutine(BurnFuse());
		base.Start();
	}
	
	protected void Update()
	{
		// Vector3.Lerp clamps t to 0..1, so the sparks stop at FuseEnd after 3 s. At 1.5 s they
		// are halfway.
		sparks.transform.localPosition = Vector3.Lerp(InitPos, FuseEnd.localPosition, (Time.time - InitTime)/3f);
		base.Update();
	}
	
	protected void LateUpdate()
	{
		// Cancels the grenade's rotation so the sparks keep a fixed orientation while it tumbles.
		sparks.transform.localRotation = Quaternion.Inverse(theTransform.rotation);
	}
	
	public override void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
	{
		for(int i = 0; i < SnowballsToSpawn; i++)
		{
			// Spreads the snowballs over half a circle of radius 0.3. With 10 of them, i = 0 sits
			// to the left, i = 9 to the right, and the middle ones arc over the top.
			Vector3 loc = Quaternion.Euler(0,0,((float)i/(float)(SnowballsToSpawn - 1))*-180f) * Vector3.left * 0.30f;
			GameObject GO = Instantiate(SnowballPrefab, iPosition + loc, Quaternion.identity) as GameObject;
		}
		if (weaponLevelInInt == 1)
		{
			Vector3 loc = Quaternion.Euler(0,0,Random.value*-180f) * Vector3.left;
			BossScript theBoss = PlayScene.instance.GetBoss();
			// With a boss present, the carrot starts 0.3 units from the blast toward the boss's
			// head; otherwise it uses the random upper-half direction.
			if (theBoss != null) loc = theBoss.head.transform.position - iPosition;
			GameObject GO = Instantiate(CarrotPrefab) as GameObject;
			GO.GetComponent<WeaponScript>().InitWeaponScript(iPosition + loc.normalized * 0.3f, weaponLevelInInt);
		}
		base.DoExplosionWithDamage(iRadius, iPower, iUpwardMult, iPosition);
	}
	
	private IEnumerator BurnFuse()
	{
		// Example: explosionTime 3 with 6 fuse sprites hides one every 0.5 s. The first one is
		// hidden immediately.
		float burnInterval = explosionTime/fuse.Length;
		for(int i = 0; i < fuse.Length; i++)
		{
			fuse[i].color = Color.clear;
			yield return new WaitForSeconds(burnInterval);
		}
		
		yield break;
	}
	
}
