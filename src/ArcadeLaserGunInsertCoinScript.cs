/*
 * A coin slot that turns the laser gun machine on for useTime seconds. A paid insert while the
 * machine is off charges through the base class, marks a saved stage variable and starts runGame.
 * runGame lights the screen and makes the gun clickable. After useTime, endGame disables the gun's
 * collider, waits for any shot in progress to finish, then darkens the screen. If the player lacks
 * coins, the boss plays its need-cash action instead; inserts while the machine is on are ignored.
 */
using UnityEngine;
using System.Collections;

public class ArcadeLaserGunInsertCoinScript : InsertCoinScript
{

	public GameObject laserGun;
	public GameObject screenOn;
	
	protected bool machineIsOn = false;
	public float useTime = 30.0f;
	private ArcadeStageScript stageScript;
	
	protected override void Start ()
	{
		base.Start();
	}
	
	protected override void Update ()
	{
		base.Update();
	}
	
	public override void InsertCoinAction()
	{
		if( !machineIsOn )
		{
			if( GameModel.instance.HasEnoughCoins( coinChargedAmount ) )
			{
				base.InsertCoinAction();
				machineIsOn = true;
				stageScript = ((StageScript) PlayScene.instance.GetCurrentStage()).GetComponent<ArcadeStageScript>();
				// The variable is set to 1 only when it is still 0; later plays leave it as it is.
				if( GameModel.instance.GetStageSavedVar(StageID.Arcade, StageSavedVar.HallwayWeaponPart) == 0 )
				{
					GameModel.instance.SetStageSavedVar( StageID.Arcade, StageSavedVar.HallwayWeaponPart, 1 );
				}
				// The stage's check runs after the variable has been written.
				stageScript.checkAllMech();
				StartCoroutine( runGame() );
			}
			else
			{
				PlayScene.instance.GetCurrentBoss().PlayNeedCashAction();
			}
		}
	}
	
	protected IEnumerator runGame()
	{
		if( screenOn != null && screenOn.GetComponent<tk2dSprite>()!=null )
		{
			screenOn.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		if( laserGun != null && laserGun.GetComponent<StageObjectScript>() != null )
		{
			// Both canClick and the collider are turned on; endGame turns only the collider off
			// again.
			laserGun.GetComponent<StageObjectScript>().canClick = true;
			laserGun.collider.enabled = true;
		}
		
		yield return new WaitForSeconds( useTime );
		StartCoroutine( endGame() );
		yield return null;
	}

	protected IEnumerator endGame()
	{
		// Cleared at once, so a new coin is accepted even while this coroutine is still waiting on
		// the gun.
		machineIsOn = false;
		if( laserGun!=null )
		{
			laserGun.collider.enabled = false;
			ArcadeLaserGunStageObjectScript gunScript = laserGun.GetComponent<ArcadeLaserGunStageObjectScript>();
			
			// Polls every 0.5 s until the gun's whole shot sequence, including its turn back, has
			// ended.
			while( gunScript != null && gunScript.checkFiring() )
			{
				yield return new WaitForSeconds( 0.5f );
			}
		}
		if( screenOn != null && screenOn.GetComponent<tk2dSprite>()!=null )
		{
			screenOn.GetComponent<tk2dSprite>().color = new Color(0.0f,0.0f,0.0f,0.0f);
		}
		yield return null;
	}
}
