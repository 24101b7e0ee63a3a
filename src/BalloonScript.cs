/*
 * Drives a single balloon that keeps itself upright, is destroyed once it drifts beyond the stage
 * limit, and explodes when touched. The explosion spawns the level's effect and, when enabled,
 * damages the boss body, may sever limbs in rated-R play and pushes nearby rigidbodies. It always
 * destroys the balloon's parent object.
 */
using UnityEngine;

public class BalloonScript : GrenadeWeaponScript 
{
    private float               stability = 0.3f;
    private float               speed = 1.0f;
    private float               outOfBounds = 1.0f;
    		
	protected override void Start ()
	{
        // Random.Range with ints excludes 6, so the sprite is one of Balloon01 to Balloon05.
        gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Balloon0" + Random.Range(1, 6));
        // Base Start is not called here; the limit sits two units above the top wall.
        outOfBounds = PlayScene.instance.GetCurrentStage().topWall.transform.position.y + 2.0f; 
	}

    protected override void Update()
    {
        // The up vector is rotated ahead along the current spin by an angle that grows with
        // stability over speed. Crossing it with world up gives the axis that turns the balloon
        // back upright, and the push grows with speed squared.
        Vector3 up = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stability / speed, rigidbody.angularVelocity) * transform.up;
        Vector3 torqueDir = Vector3.Cross(up, Vector3.up);
        rigidbody.AddTorque(torqueDir * speed * speed);
        // Because of the absolute value, the balloon is also removed when it falls below minus the
        // limit.
        if (Mathf.Abs(theTransform.position.y) > outOfBounds)
        {
            Destroy(transform.parent.gameObject);    
        }
    }

    public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if (iTouchType == TouchType.OnBegan)
		{			
            DoExplosionWithDamage( explosionRadius, explosionForce, explosionUpwardMult, this.transform.position );
        }
	}

    public override void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
    {
        Vector3 pos = iPosition;

        if (explosionPSInFrontOfBoss)
        {
            pos.z = -0.54f;
        }

        if (this.explosionPrefab[this.weaponLevelInInt] != null)
        {
            Instantiate(this.explosionPrefab[this.weaponLevelInInt], pos, Quaternion.identity);
            if (explosionSounds.Length > 0)
            {
                GHTool.PlaySound(explosionSounds, this.transform.position);
            }

            // Damage and forces run only when explosionForce exceeds 1.0; the effect and sound
            // above still play either way.
            if (explosionForce > 1.0f)
            {
                Collider[] colliders = Physics.OverlapSphere(iPosition, iRadius);
                foreach (Collider col in colliders)
                {
                    if (!col)
                    {
                        continue;
                    }
                    BodyPart bodyPart = col.gameObject.GetComponent<BodyPart>();
                    if (bodyPart != null)
                    {
                        if (bodyPart.bodyPartType == BodyPartType.Body)
                        {
                            SendBossDamage(bodyPart);
                        }
                        else if (GameModel.IsRatedR() && Random.value < this.chanceToSeverLimbsOnHit[this.weaponLevelInInt])
                        {
                            PlayScene.instance.GetBoss().SeverBossLimb(bodyPart.gameObject);
                        }
                    }
                    if (col.rigidbody)
                    {
                        col.rigidbody.AddExplosionForce(iPower, iPosition, iRadius, iUpwardMult);
                    }
                    if (canDetonateOtherObject)
                    {
                        DetonateObject(col.gameObject);
                    }
                }
            }
        }

        if (Random.value < 0.1f)
        {
            PlayScene.instance.GetCurrentBoss().PlayWhackedAction();
        }
        // The parent is destroyed even when no explosion prefab is set for this level.
        Destroy(transform.parent.gameObject);
    }

	/// <summary>
	/// This override is empty, so the base class's OnDestroy logic does not run for balloons.
	/// </summary>
	protected override void OnDestroy()
	{
	}
}
