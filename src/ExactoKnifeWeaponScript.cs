/*
 * Handles a slash weapon that shows either a knife blade or a pair of scissors. Both start turned
 * 180 degrees about rotationPoint. The first DoSlash picks one of the two and swings it back into
 * view. Update detects that the weapon has gone back to the off-screen position and turns the
 * chosen piece away again, so the next slash can repeat the swing. In the rated-R mode a hit can
 * also sever a non-head limb.
 */
using UnityEngine;
using System.Collections;

public class ExactoKnifeWeaponScript : SlashWeaponScript {
	public Transform rotationPoint;
	public GameObject blade;
	public GameObject scissor;
	/// <summary>
	/// Defaults to 0, so limbs are never severed unless this value is set higher.
	/// </summary>
	public float severLimbChance = 0;
	protected bool hasSlashStarted = false;
	protected bool usingScissor = false;
	
	protected override void Start () {
		base.Start();
		blade.transform.RotateAround(rotationPoint.position, Vector3.forward, 180);
		scissor.transform.RotateAround(rotationPoint.position, Vector3.forward, 180);
	}
	
	protected override void Update () {
		// The slash counts as finished once the weapon is parked exactly at POS_OFF_SCREEN. The
		// chosen piece is then undone, and the scissors also get their animation stopped and their
		// still sprite restored.
		if (hasSlashStarted && transform.position == GHConst.POS_OFF_SCREEN) {
			if (usingScissor) {
				usingScissor = false;
				scissor.GetComponent<SpriteAnimationScript>().isAnimating = false;
				scissor.GetComponent<tk2dSprite>().spriteId = scissor.GetComponent<tk2dSprite>().GetSpriteIdByName("ExactoKnife52");
				scissor.transform.RotateAround(rotationPoint.position, Vector3.forward, 180);
			} else {
				blade.transform.RotateAround(rotationPoint.position, Vector3.forward, 180);
			}
			hasSlashStarted = false;
		}
		base.Update();
	}
	
	protected override void OnTriggerEnter(Collider iCollider)
	{
		base.OnTriggerEnter(iCollider);
		// Random.value is compared against severLimbChance, so 0.25 severs about one body-part hit
		// in four. Parts named "head" are excluded.
		if (GameModel.IsRatedR() && iCollider.gameObject.tag == GHConst.TAG_BODY_PART && Random.value < severLimbChance && iCollider.gameObject.name != "head") {
			BS.SeverBossLimb(iCollider.gameObject);
		}
	}
	
	public override void DoSlash (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos)
	{
		base.DoSlash(iTouchedGO, iBeganPos, iEndedPos);
		// Only the first DoSlash of a slash picks and swings a piece. Later calls wait until
		// Update clears hasSlashStarted.
		if (!hasSlashStarted) {
			if (weaponLevelInInt == 1) {
				explosionCoolDown = 0.08f;
			}
			// The integer Random.Range excludes its upper bound, so this gives 1 to 5. Values 1 to
			// 4 choose the blade sprite with that number, and 5 chooses the scissors, a
			// one-in-five chance.
			int knifeSpriteIndex = Random.Range(1, 6);
			if (knifeSpriteIndex <= 4) {
				blade.GetComponent<tk2dSprite>().spriteId = blade.GetComponent<tk2dSprite>().GetSpriteIdByName("ExactoKnife" + knifeSpriteIndex);
				StartCoroutine(rotateBladeIn(0.2f, 10f));
			} else {
				usingScissor = true;
				StartCoroutine(rotateScissorIn(0.2f, 10f));
			}
			hasSlashStarted = true;
		}
	}

	protected IEnumerator rotateBladeIn(float duration, float iterations) {
		// With 0.2 s and 10 steps, the piece turns 18 degrees every 0.02 s, 180 degrees in total,
		// which undoes the offset set in Start.
		for (int i = 0; i < (int)iterations; i++) {
			blade.transform.RotateAround(rotationPoint.position, Vector3.back, 180/iterations);
			yield return new WaitForSeconds(duration/iterations);
		}
	}

	protected IEnumerator rotateScissorIn(float duration, float iterations) {
		scissor.GetComponent<SpriteAnimationScript>().isAnimating = true;
		for (int i = 0; i < (int)iterations; i++) {
			scissor.transform.RotateAround(rotationPoint.position, Vector3.back, 180/iterations);
			yield return new WaitForSeconds(duration/iterations);
		}
	}
}
