/*
 * A whack-a-mole coin slot. A paid insert, when this machine is off and the stage allows machines,
 * turns it on, disables the stage's machines and marks a saved variable. runGame then places one
 * mole per hole, each with a distinct start delay. endGame runs in parallel: after gameTime it
 * tells every mole to prepare, then to end, then re-enables the stage's machines and darkens the
 * screen. moleGO is sized in Start and indexed like holes.
 */
using UnityEngine;
using System.Collections;

public class ArcadeMoleInsertCoinScript : InsertCoinScript
{

	public GameObject mole;
	public Transform[] holes;
	public GameObject createPS;
	public GameObject screenOn;
	
	protected bool machineIsOn = false;
	
	protected GameObject[] moleGO;
	
	public float gameTime = 60.0f;
	
	protected ArcadeStageScript stageScript;
	
	protected override void Start ()
	{
		base.Start();
		// Sized once from holes, so changing holes after Start leaves the array at its old size.
		moleGO = new GameObject[holes.Length];
	}
	
	public override void InsertCoinAction()
	{
		stageScript = ((StageScript) PlayScene.instance.GetCurrentStage()).GetComponent<ArcadeStageScript>();
		// If either gate fails nothing happens, not even the need-cash action.
		if( !machineIsOn && stageScript != null && stageScript.canTurnOnMachine() )
		{
			if( GameModel.instance.HasEnoughCoins( coinChargedAmount ) )
			{
				machineIsOn = true;
				base.InsertCoinAction();
				stageScript.disableMachine();
				// The variable is set to 1 only when it is still 0.
				if( GameModel.instance.GetStageSavedVar(StageID.Arcade, StageSavedVar.HallwayLastGoodBundleVersion) == 0 )
				{
					GameModel.instance.SetStageSavedVar( StageID.Arcade, StageSavedVar.HallwayLastGoodBundleVersion, 1 );
				}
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
		if( holes.Length > 0 )
		{
			bool[] used = new bool[holes.Length];
			for( int i = 0; i < holes.Length; i++ )
			{
				used[i] = false;
			}
			for( int i = 0; i < holes.Length; i++ )
			{
				if( mole != null && holes[i]!=null )
				{
					if( createPS != null )
					{
						PlayScene.instance.InstantiateManagedGO( createPS, holes[i].position, Quaternion.identity );
					}
					moleGO[i] = Instantiate( mole, holes[i].position, Quaternion.identity ) as GameObject;
					if( moleGO[i]!= null )
					{
						// Draws indices until an unused one appears, so the moles take distinct
						// slots. It always ends because each mole uses one of holes.Length slots.
						while( true ) 
						{
							int randomNum = Random.Range( 0, holes.Length );
							if( !used[randomNum] )
							{
								// Slot index n gives a delay of 5n + 5: with 3 holes the delays
								// are 5, 10 and 15 in random order.
								moleGO[i].GetComponent<ArcadeMoleStageObjectScript>().initialDelay = 5 * randomNum + 5;
								used[randomNum] = true;
								break;
							}
						}
						
					}
				}	
			}
			// endGame starts its gameTime timer now, alongside the moles' own delays.
			StartCoroutine( endGame() );
		}
		yield return null;
	}
	
	protected IEnumerator endGame()
	{
		yield return new WaitForSeconds( gameTime );
		// The moles get 2 s between prepareToDestroy and endGame, then 1 s more before the machine
		// turns off, so a run lasts gameTime + 3 s.
		foreach( GameObject mole in moleGO )
		{
			mole.GetComponent<ArcadeMoleStageObjectScript>().prepareToDestroy();
		}
		yield return new WaitForSeconds( 2.0f );
		foreach( GameObject mole in moleGO )
		{
			mole.GetComponent<ArcadeMoleStageObjectScript>().endGame();
		}
		yield return new WaitForSeconds( 1.0f );
		machineIsOn = false;
		// The stage script is fetched again before re-enabling the machines.
		stageScript = ((StageScript) PlayScene.instance.GetCurrentStage()).GetComponent<ArcadeStageScript>();
		if( stageScript != null )
		{
			stageScript.enableMachine();
		}
		if( screenOn != null && screenOn.GetComponent<tk2dSprite>()!=null )
		{
			screenOn.GetComponent<tk2dSprite>().color = new Color(0.0f,0.0f,0.0f,0.0f);
		}
		yield return null;
	}
}
