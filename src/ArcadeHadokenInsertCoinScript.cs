/*
 * Runs a coin-operated hadoken machine. Inserting a coin while the machine is off starts a round
 * with numOfHadoken uses, lights the screen sprite and enables the buttons. Each useHadoken call
 * spends one use. Update ends the round once the count reaches zero, darkening the screen and
 * disabling the buttons' collider.
 */
using UnityEngine;
using System.Collections;

public class ArcadeHadokenInsertCoinScript : InsertCoinScript {
	protected bool machineIsOn = false;
	public int numOfHadoken = 10;
	public GameObject buttons;
	protected int hadokenLeft;
	public GameObject screenOn;
	private ArcadeStageScript stageScript;
	
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
		
		// hadokenLeft starts at 0. So before the first coin, and after a round runs out, endGame
		// is started every frame, which keeps the machine off, the screen dark and the buttons'
		// collider disabled.
		if (hadokenLeft <= 0) {
			StartCoroutine(endGame());
		}
	}
	
	public override void InsertCoinAction() {
		if (machineIsOn == false) {			
			if (GameModel.instance.HasEnoughCoins(coinChargedAmount)) {
				base.InsertCoinAction();
				machineIsOn = true;
				stageScript = PlayScene.instance.GetCurrentStage().GetComponent<ArcadeStageScript>();
				
				// Sets the saved arcade flag to 1 the first time a game is started; later starts
				// leave it unchanged.
				if (GameModel.instance.GetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundTestPylonFlicked) == 0) {
					GameModel.instance.SetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundTestPylonFlicked, 1);
				}
				
				stageScript.checkAllMech();
				StartCoroutine(runGame());
			}
			else {
				PlayScene.instance.GetCurrentBoss().PlayNeedCashAction();
			}
		}
	}
	
	
	public virtual int getHadokenLeft() {
		return hadokenLeft;
	}
	
	public virtual void useHadoken() {
		hadokenLeft--;
	}
	
	
	protected IEnumerator runGame() {
		//prep hadokens
		hadokenLeft = numOfHadoken;
		
		//turns on game screen
		if (screenOn != null && screenOn.GetComponent<tk2dSprite>() != null) {
			screenOn.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);
		}
		
		//enable buttons
		if (buttons != null && buttons.GetComponent<StageObjectScript>() != null) {
			buttons.GetComponent<StageObjectScript>().canClick = true;
			// The collider is switched on as well as canClick, since endGame only turns the
			// collider off.
			buttons.collider.enabled = true;
		}
		yield return null;
	}
	
	protected IEnumerator endGame() {
		machineIsOn = false;
		
		//turns off game screen
		if (screenOn != null && screenOn.GetComponent<tk2dSprite>() != null) {
			screenOn.GetComponent<tk2dSprite>().color = new Color(0f,0f,0f,0f);
		}
		
		//disable buttons
		if (buttons != null) {
			buttons.collider.enabled = false;
		}
		
		yield return null;
	}
}
