/*
 * Controls a shark weapon that drives along a row of waypoints. The manager first calls
 * InitWeaponScript, which picks a random facing, then moveIntoPosition, which places the shark
 * relative to the camera and starts driveIntoPosition. Every updateTime, Update checks the
 * distance to the boss head and either launches a SharkAttack jump or gives up launching. The
 * weapon is destroyed after the attack or at the end of the drive.
 */
using System;
using UnityEngine;
using System.Collections;

public class SharkWeaponScript : PassThroughWeaponScript
{
	protected double timestamp = 0;
    public GameObject sharkPrefab;
    public Vector3 initialPosition = Vector3.left;
    public Vector3[] driveToPosition;
    public Vector3 offsetPosition = Vector3.zero;
    public float driveTime = 2;
    public float turnTime = 2;
    public float launchForwardForce, launchForce;
    public GameObject waterWavePS;
    public AudioClip sharkEmergeSound;

	protected double updateTime = 0.2;
    public double minAttackDistance = 1.1;
    public bool directionFlag;
    public bool isActive = true;
    public bool canLaunchShark = true;
    public float[] sharkSevereLimbChance = new float[]{0.1f, 0.1f};
    private bool hasHitBoss;

	protected override void Update()
	{
		base.Update();
		if(isActive && canLaunchShark &&Time.fixedTime - timestamp > updateTime)
		{
			timestamp = Time.time;
            BossScript boss = PlayScene.instance.GetBoss();
			bool checkBossHead = false;
		    checkBossHead = GHTool.CheckMinRange(this.gameObject, boss.head.gameObject, minAttackDistance);
		
			if(checkBossHead)// need shark
			{
				// Range(0,10) with ints gives 0 to 9, so values 4 to 9 (60%) attack. Otherwise
				// canLaunchShark is cleared and no later check runs.
				if(UnityEngine.Random.Range(0, 10) > 3)
					SharkAttack();
				else 
					canLaunchShark = false;
			}	
		}
	}

    public override void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel)
    {
        weaponLevelInInt = iWeaponLevel;
        // One flip, then a second flip half the time, leaves the facing mirrored or not with equal
        // odds. This must run before moveIntoPosition, which reads the mirrored initialPosition
        // and waypoints.
        switchDirection();
        if (UnityEngine.Random.value > 0.5f)
        {
            switchDirection();
        }
    }

    public void SharkAttack()
    {
        Vector3 pos = gameObject.transform.position;
        pos.z -= 0.4f;
        GameObject sharkAttack = Instantiate(sharkPrefab) as GameObject;
        // sharkSevereLimbChance is indexed by weapon level, so it needs an entry for every level
        // in use.
        sharkAttack.GetComponent<SharkAttackWeaponScript>().severeLimbChance = sharkSevereLimbChance[weaponLevelInInt];
        if (directionFlag)
        {
            sharkAttack.gameObject.GetComponent<Rigidbody>().AddForce(launchForwardForce, 0, 0);
            sharkAttack.gameObject.GetComponent<Rigidbody>().AddForce(0, launchForce, 0);
        }
        else
        {
            sharkAttack.gameObject.GetComponent<Rigidbody>().AddForce(-launchForwardForce, 0, 0);
            sharkAttack.gameObject.GetComponent<Rigidbody>().AddForce(0, launchForce, 0);
        }
        sharkAttack.transform.position = pos;
        // Clearing isActive stops Update from launching a second shark.
        isActive = false;
        // remove sprite
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        int id = sprite.GetSpriteIdByName("_DefaultNone");
        sprite.spriteId = id;
        GHTool.PlaySound(sharkEmergeSound);
        DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt],
                    explosionForce,
                    explosionTorque,
                    explosionRadius,
                    explosionUpwardMult,
                    gameObject.transform.position);
        base.DestroyWeapon();
    }

    public void moveIntoPosition()
    {
        float groundYPos = 0;
        offsetPosition = PlayScene.instance.mainCamera.transform.position + initialPosition;
        if (GameModel.IsHudIPad())
        {
            GameObject groundWall = PlayScene.instance.GetCurrentStage().bottomWall;
            // On the iPad HUD the y is the top face of the bottom wall's box collider: its centre
            // y plus half its size.
            groundYPos = groundWall.transform.position.y + groundWall.GetComponent<BoxCollider>().size.y / 2;
            offsetPosition.y = groundYPos;
        }
        transform.position = offsetPosition;

        for (int nI = 0; nI < driveToPosition.Length; nI++)
        {
            // Waypoints hold camera-relative x values and are changed in place to world x, with y
            // forced to the starting height.
            driveToPosition[nI].x = driveToPosition[nI].x + PlayScene.instance.mainCamera.transform.position.x;
            driveToPosition[nI].y = offsetPosition.y;
        }
        StartCoroutine(driveIntoPosition());
    }

    public override void OnTriggerEnter(Collider iCollider)
    {
        
    }

    protected virtual void switchDirection()
    {
        directionFlag = !directionFlag;
        Vector3 scale = gameObject.transform.localScale;
        scale.x *= -1;
        gameObject.transform.localScale = scale;
        // The collider centre, start offset and waypoints are mirrored along with the sprite, so
        // the collision area and path match the new facing.
        scale = GetComponent<SphereCollider>().center;
        scale.x *= -1;
        GetComponent<SphereCollider>().center = scale;
        initialPosition.x *= -1;
        for (int nI = 0; nI < driveToPosition.Length; nI++)
        {
            driveToPosition[nI].x *= -1;
        }
    }
    protected IEnumerator driveIntoPosition()
    {
        for (int i = 0; i < driveToPosition.Length; i++)
        {
            GHTool.MoveTo(gameObject, driveToPosition[i], driveTime);
            // Waiting 0.3 s less than the move lasts starts the turn before the waypoint is
            // reached.
            yield return new WaitForSeconds(driveTime - 0.3f);
            directionFlag = !directionFlag;
            // rotate
            Vector3 flipScale = gameObject.transform.localScale;
            // The flip also grows the x scale's magnitude by 0.3, for example 1 becomes -1.3 and
            // -1.3 becomes 1.6.
            flipScale.x *= -1;
            if (flipScale.x > 0)
            {
                flipScale.x += 0.3f;

            }
            else
            {
                flipScale.x -= 0.3f;
            }
            GHTool.ScaleTo(gameObject, flipScale, turnTime);
            yield return new WaitForSeconds(turnTime - 0.3f);
        }
        base.DestroyWeapon();
    }
}
