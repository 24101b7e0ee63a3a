/*
 * Owns the single live stage. It destroys the previous stage, frees unused assets, then builds the
 * new one. Stages are built either from a Resources prefab named Stages/Stage plus the ID or, for
 * bundled stages, by requesting an asset bundle whose result is passed to
 * LoadStageFromAssetBundleRequested. Whenever a stage is instantiated, currentStage and its
 * stageID are set and the static stageChangedDelegate is notified.
 */
using UnityEngine;

public class StageHandler : MonoBehaviour {
	public delegate void StageChangedDelegate(StageID iStageID);
	
	private StageScript currentStage;
	public static StageChangedDelegate stageChangedDelegate;
	
	void Awake () {		
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public StageID GetCurrentStageID () {
		StageID stageID = StageID.None;
		if (currentStage != null){
			stageID = currentStage.stageID;
		}
		return stageID;
	}
	
	public StageScript GetCurrentStage(){
		return currentStage;
	}
	
	public void SelectStage(StageID iStageID){
		// Selecting the stage already shown is ignored; ResetStage rebuilds it instead.
		if (GetCurrentStageID() == iStageID) {
			GHTool.Log("Stage " + iStageID + " is not changed because selected SAME stage.");
			// ignore when selected same characater
			return;
		}
		SpawnStage(iStageID);
		
	}
	
	private void SpawnStage(StageID iStageID) {
		if (currentStage != null) {
			Destroy(currentStage.gameObject);
		}
		
		// Manually unload assets from memory
		Resources.UnloadUnusedAssets();
		
		// spawn stage prefab from resources
		if (PlayScene.instance.IsStageBundled(iStageID)) {
			// unbundle
			
			if (PlayScene.instance.IsStageLoadable(iStageID)) {
				// The stage is not created here; currentStage is set only once
				// LoadStageFromAssetBundleRequested runs.
				PlayScene.instance.RequestStageFromBundle(iStageID);
			}
			else { // means the item is not loaded for some reason
				// A bundled stage that cannot be loaded falls back to HighSchool; the old stage
				// has already been destroyed by this point.
				SpawnStage(StageID.HighSchool);
			}
			

		}
		else {
			GameObject stagePrefab = Resources.Load("Stages/Stage" + iStageID) as GameObject;
			
			
			if (stagePrefab != null) {
				GameObject newStageGO = Instantiate(stagePrefab) as GameObject;
				newStageGO.name = "Stage" + iStageID;
				currentStage = newStageGO.GetComponent<StageScript>();
				currentStage.stageID = iStageID;
				if (stageChangedDelegate != null) {
					stageChangedDelegate(iStageID);
				}
			}
			else {
				// If the prefab is missing, the previous stage has still been destroyed and no
				// delegate is raised.
				Debug.LogError("Cannot find StagePrefab to load!");
			}
			
			
		}
		
	}
	
	public void LoadStageFromAssetBundleRequested(AssetBundleRequest assetBundleRequested, StageID iStageID){

		GameObject stagePrefab = assetBundleRequested.asset as GameObject;
		GameObject newStageGO = Instantiate(stagePrefab) as GameObject;
		newStageGO.name = "Stage" + iStageID;
		currentStage = newStageGO.GetComponent<StageScript>();
		currentStage.stageID = iStageID;
		if (stageChangedDelegate != null) {
			stageChangedDelegate(iStageID);
		}
		
	}
	
	public void ResetStage() {
		// The ID is read before SpawnStage destroys the stage, so the same stage is rebuilt from
		// scratch.
		SpawnStage(GetCurrentStageID());
	}
	
	public void LoadDefaultStage() {
		SpawnStage(StageID.HighSchool);
	}
	
	
	public void RemoveCurrentStage() {
		if (currentStage != null) {
			Destroy(currentStage.gameObject);
		}
	}
	
	public bool IsBackWall (Vector3 iPos) {
		bool isBackWall = false;
		if (currentStage != null) {
			isBackWall = currentStage.IsBackWall(iPos);
		}
		return isBackWall;
	}
	
	public void InitStagePreload(StageID iStageID) {
	}
	

	
	public void CreateEffectOnWall() {
	}
}
