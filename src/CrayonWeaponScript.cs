/*
 * Overrides the explosion so its particle effect is tinted with myColor and moved to z -0.7 when
 * explosionPSInFrontOfBoss is set; sound and force still use the original position.
 */
using UnityEngine;

public class CrayonWeaponScript : ArrowMultiColouredWeaponScript {

	protected override void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		Vector3 newPos = iPosition;
		if(explosionPSInFrontOfBoss) {
			newPos.z = -0.7f;
		}
		if(iExplosionPrefab != null)
		{
			GameObject psGO = PlayScene.instance.InstantiateManagedGO(iExplosionPrefab, newPos, transform.rotation);
			if(psGO.GetComponent<ParticleSystem>() != null)
			{
				psGO.GetComponent<ParticleSystem>().startColor = myColor;
			}
		}
		GHTool.PlaySound(explosionSounds, iPosition);
		AddForceAndTorque(iForce,iTorque,iRadius,iUpwardMult,iPosition);
	}
}
