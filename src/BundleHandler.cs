/*
 * Loads stage prefabs from downloadable asset bundles, using hashtables keyed by StageID that give
 * each stage a bundle path, a prefab name and a version. A stage can be preloaded into memory in
 * the background. RequestStageFromBundle then waits on that preload, spawns from a bundle already
 * in memory, or downloads through the cache behind a loading screen. Callers can read a busy flag
 * and a progress value, where the download and the prefab load each fill half of the progress. On
 * failure the play scene falls back to its default stage and a localized alert appears, and for
 * some stages a saved last-good version decides whether the cache is cleaned first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BundleHandler : MonoBehaviour {
	/// <summary>
	/// Progress runs from 0 to 1: the download fills 0 to 0.5 and the prefab load fills 0.5 to 1.
	/// It goes back to 0 after each spawn.
	/// </summary>
	float stageloadPercentage = 0;
	
	bool isLoadingStage = false;
	
   public GameObject loadingWindow;

    /// <summary>
    /// StageID to the bundle file name placed after "&lt;version&gt;/Stage/" in the URL; a key here
    /// is what counts a stage as bundled.
    /// </summary>
    Hashtable stageBundleURLMap = new Hashtable();
    /// <summary>
    /// StageID to the name of the GameObject asset loaded from that stage's bundle.
    /// </summary>
    Hashtable stageBundlePrefabMap = new Hashtable();
    /// <summary>
    /// StageID to the AssetBundle kept in memory so later requests skip the download.
    /// </summary>
    Hashtable stageLoadedBundles = new Hashtable();
    /// <summary>
    /// StageID to true while a preload downloads and false once it has finished; the entry is
    /// removed when a preload fails.
    /// </summary>
    Hashtable stageLoadingBundles = new Hashtable();
	/// <summary>
	/// StageID to an int version, used both in the URL path and as the cache version.
	/// </summary>
	Hashtable stageBundleVersionMap = new Hashtable();

	/// <summary>
	/// Platform folder placed between the home URL and the version in every bundle URL.
	/// </summary>
	string bundleTypeDirectory = string.Empty;
	
	// Use this for initialization
	void Start () {
		InitStageBundleMaps();
		InitAssetBundleTypeDirectory();
	}
	
	// Update is called once per frame
	void Update () {			
	}
	
	void InitAssetBundleTypeDirectory(){
		bundleTypeDirectory = "Android/";
	}
		
	void InitStageBundleMaps(){
	}
	
	public bool IsStageBundled(StageID iStageID){
	    return stageBundleURLMap.ContainsKey(iStageID);
	}
	
	public GameObject CreateLoadingScreen(){
		if(loadingWindow != null){
			// The loading window is placed at z -11; with no prefab assigned, callers get null.
			GameObject myloader = MonoBehaviour.Instantiate(loadingWindow, new Vector3(0,0,-11), Quaternion.identity) as GameObject;
			return myloader;
		} else {
			return null;
		}
	}

    public void LoadingScreenFailedNotify(LoadingScreenScript iLoadingScreen){
       iLoadingScreen.hasFailedToLoad = true;
    }
	
	public bool IsStageLoading() {
		return isLoadingStage;
	}
	
	public float GetStageLoadingPercentage(){
		return stageloadPercentage;
	}
	
	/// <summary>
	/// Unbundled stages always count as loadable, while bundled ones need a server connection or a
	/// cached copy of that exact version. When both are missing, a connection check starts, so a
	/// later call may succeed.
	/// </summary>
	public bool IsStageLoadable(StageID iStageID) {
		if(IsStageBundled(iStageID)) {
			bool hasInternetConnection = false;
			bool hasCacheVersion = false;
			// Every bundled stage needs an int entry in the version map, because the unboxing cast
			// throws without one.
			int bundleVersion = (int)stageBundleVersionMap[iStageID];
			hasInternetConnection = GameModel.instance.serverHandler.isConnectedToGHServer;
			hasCacheVersion = Caching.IsVersionCached(GHConst.Bundle_URL_Home + bundleTypeDirectory + bundleVersion + "/Stage/" + (string)stageBundleURLMap[iStageID], bundleVersion);
			
			print("is map cached: " + hasCacheVersion);
			print("has internet: " + hasInternetConnection);
			if(hasInternetConnection || hasCacheVersion) {
				return true;
			} else {
				print("no internet and no cache available");
				GameModel.instance.serverHandler.CheckConnectionToGHServer();
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Only stages that are both bundled and loadable start a preload; for any other stage nothing
	/// happens.
	/// </summary>
	public void InitStagePreload(StageID iStageID) {
		if(IsStageBundled(iStageID)){
			if(IsStageLoadable(iStageID)) {
				StartCoroutine(PreloadStageBundle(iStageID));
				return;
			} else {
				return;	
			}
		}
	}	
	
	public void RequestStageFromBundle(StageID iStageID){
		isLoadingStage = true;
		// If a preload is still downloading (true), the request waits for it; if the preload is
		// done (false) or the bundle is already in memory, it spawns from memory; otherwise it
		// downloads through the cache.
		if(stageLoadingBundles.ContainsKey(iStageID)) {
			if((bool)stageLoadingBundles[iStageID]){
				StartCoroutine(AysyncWaitSpawnStageFromMemory(iStageID));
			} else {
				StartCoroutine(SpawnStageFromMemory(iStageID));
			}
		} else {
			if(stageLoadedBundles.ContainsKey(iStageID)){
				StartCoroutine(SpawnStageFromMemory(iStageID));
			} else {
				StartCoroutine(SpawnStageFromCache(iStageID));		
			}
		}
	}

	IEnumerator PreloadStageBundle(StageID iStageID) {
		print("attempting to preload bundle");
		// Setting the flag before the download starts lets a request made meanwhile go to the
		// waiting coroutine.
		stageLoadingBundles[iStageID] = true;	
		int bundleVersion = (int)stageBundleVersionMap[iStageID];
		using (WWW www = WWW.LoadFromCacheOrDownload( GHConst.Bundle_URL_Home + bundleTypeDirectory + bundleVersion + "/Stage/" + (string)stageBundleURLMap[iStageID], bundleVersion)){
        yield return www;
        if (www.error != null) {
			print("could not load from path");
			// Removing the entry is how AysyncWaitSpawnStageFromMemory learns that the preload
			// failed.
			stageLoadingBundles.Remove(iStageID);
			www.Dispose();
			GHTool.CreateAlertPanel(Localization.GetLocalizedString(LocalizedStringID.CantLoad), Localization.GetLocalizedString(LocalizedStringID.NeedInternetToLoadArea));
		} else {		
			AssetBundle bundle = www.assetBundle;
			www.Dispose();
			stageLoadedBundles[iStageID] = bundle;
			stageLoadingBundles[iStageID] = false;
		}
       }
	}
	
   IEnumerator SpawnStageFromCache(StageID iStageID){
		isLoadingStage = true;
		
		//wait for cache to be ready
		while(!Caching.ready){
			print("cache not ready");
			yield return new WaitForSeconds(.1f);
		}
		GameObject myloader = CreateLoadingScreen();
		int bundleVersion = (int)stageBundleVersionMap[iStageID];
        // The saved value is 0 when nothing has been recorded and -1 while a load is unfinished.
        // For example, with saved 3 and bundle 3 the check is skipped; with saved 3 and bundle 4
        // it is set to -1 and saved, and 4 is stored after success; with saved -1 the cache is
        // cleaned.
        int lastGoodVersion = 0;
        
        bool failedToLoad = false;
        
        bool skipCorruptionCheck = false;
        
        //version persistence
        if(iStageID == StageID.HauntedHouse){
           lastGoodVersion = GameModel.instance.GetStageSavedVar(iStageID, StageSavedVar.PlaygroundTestPylonFlicked);
        } else if(iStageID == StageID.Garage){
            lastGoodVersion = GameModel.instance.GetStageSavedVar(iStageID, StageSavedVar.PlaygroundTestPylonFlicked);
        } else if(iStageID == StageID.Arcade){
            lastGoodVersion = GameModel.instance.GetStageSavedVar(iStageID, StageSavedVar.ArcadeLastGoodBundleVersion);
        } else if(iStageID == StageID.Spaceship){
            lastGoodVersion = GameModel.instance.GetStageSavedVar(iStageID, StageSavedVar.PlaygroundSeasawPartCollect);
        } else if(iStageID == StageID.Hallway){
            lastGoodVersion = GameModel.instance.GetStageSavedVar(iStageID, StageSavedVar.HallwayLastGoodBundleVersion);
        }
        
        // A negative value means an earlier attempt set the marker and never reached the end, so
        // the whole cache is cleaned before downloading.
        if(lastGoodVersion < 0){
           Caching.CleanCache();
        } else {        
           if(bundleVersion == lastGoodVersion){   
                //the bundle version which is going to be loaded is the same as last one, this bundle should be good.
                skipCorruptionCheck = true;
           } else if(lastGoodVersion == 0 || (bundleVersion > lastGoodVersion)){
               //if the stage last bundle flag hasn't been reset, it means the last load went bad or took too long
               //either way, we shouldn't clean cache since it might not be the bundle file
               //if it has been reset to 0, reset the flag and save.
               if(iStageID == StageID.HauntedHouse){
                   GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.PlaygroundTestPylonFlicked, -1);
               } else if(iStageID == StageID.Garage){
                   GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.PlaygroundTestPylonFlicked, -1);
               } else if(iStageID == StageID.Arcade){
                   GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.ArcadeLastGoodBundleVersion, -1);
               } else if(iStageID == StageID.Spaceship){
                  GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.PlaygroundSeasawPartCollect, -1);
               } else if(iStageID == StageID.Hallway){
                  GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.HallwayLastGoodBundleVersion, -1);
               }
               GameModel.instance.SaveGame();
            }
        }
        
       
        
        
        print(GHConst.Bundle_URL_Home + bundleTypeDirectory  + bundleVersion + "/Stage/" + (string)stageBundleURLMap[iStageID]);
		using (WWW www = WWW.LoadFromCacheOrDownload( GHConst.Bundle_URL_Home + bundleTypeDirectory + bundleVersion + "/Stage/" + (string)stageBundleURLMap[iStageID], bundleVersion)){
		
		print(Application.persistentDataPath);

		  bool isInternetInterrupted = false;
		  float downloadTimer = 0;
		  while (!www.isDone) {
            // For example, a download progress of 0.6 is shown as 0.3.
            stageloadPercentage = www.progress / 2;
			yield return new WaitForSeconds(.1f);
		    
			 				downloadTimer += .1f;
				// After more than 5 seconds of polling, the server connection is checked and given
				// 1 s. A lost connection aborts the download; otherwise the timer restarts, so the
				// check repeats about every 5 s.
				if(downloadTimer > 5) {
					GameModel.instance.serverHandler.CheckConnectionToGHServer();
					yield return new WaitForSeconds(1f);
					if(GameModel.instance.serverHandler.isConnectedToGHServer == false) {
						isInternetInterrupted = true;
						break;
					} else {
						downloadTimer = 0;
					}
				}
		  }
		  
		  // A download error and a lost connection both end the same way: the default stage, a
		  // failed loading screen and an alert.
		  if (www.error != null || isInternetInterrupted) {
				print("could not load from path");
				if(www.error != null){
					www.Dispose();
				}
				PlayScene.instance.LoadDefaultStage();
				LoadingScreenFailedNotify(myloader.GetComponent<LoadingScreenScript>());
				GHTool.CreateAlertPanel(Localization.GetLocalizedString(LocalizedStringID.CantLoad), Localization.GetLocalizedString(LocalizedStringID.NeedInternetToLoadArea));
				isLoadingStage = false;
				failedToLoad = true;
			} else {
				AssetBundle bundle = www.assetBundle;
				www.Dispose();
				// Keeping the bundle means the next request for this stage goes through
				// SpawnStageFromMemory.
				stageLoadedBundles[iStageID] = bundle;
				
				if(bundle != null){
					print("bundle retrieved, loading asset from bundle");
					AssetBundleRequest request = bundle.LoadAsync((string)stageBundlePrefabMap[iStageID], typeof(GameObject));
					
					 while(!request.isDone) {
						 // For example, a request progress of 0.4 is shown as 0.7.
						 stageloadPercentage = (float)request.progress/2 + .5f;
						yield return new WaitForSeconds(.1f);
					 }
					
					PlayScene.instance.LoadStageFromAssetBundleRequested(request, iStageID);
					
				} else {
					print("Cannot find StagePrefab to load!");
					Debug.LogError("Cannot find StagePrefab to load!");
					PlayScene.instance.LoadDefaultStage();
					
					LoadingScreenFailedNotify(myloader.GetComponent<LoadingScreenScript>());
					failedToLoad = true;
				}
				isLoadingStage = false;
				print("stage loaded");
			}
			
			//wait for some time to let the stage change animation run.
			yield return new WaitForSeconds(1);
			stageloadPercentage = 0;
			
			
            //update the version flag, currently the bundle is valid
            if(!failedToLoad){
                lastGoodVersion = bundleVersion;
            }
            // On failure, the value read at the start is written back, which replaces the -1
            // marker; the marker only stays if the game stops before this point. When bundle 2
            // loads after saved 3, success stores 2.
            if(!skipCorruptionCheck){
                if(iStageID == StageID.HauntedHouse){
                   GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.PlaygroundTestPylonFlicked, lastGoodVersion);
                } else if(iStageID == StageID.Garage){
                   GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.PlaygroundTestPylonFlicked, lastGoodVersion);
                } else if(iStageID == StageID.Arcade){
                   GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.ArcadeLastGoodBundleVersion, lastGoodVersion);
                } else if(iStageID == StageID.Spaceship){
                   GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.PlaygroundSeasawPartCollect, lastGoodVersion);
                } else if(iStageID == StageID.Hallway){
                   GameModel.instance.SetStageSavedVar(iStageID, StageSavedVar.HallwayLastGoodBundleVersion, lastGoodVersion);
                }
                GameModel.instance.SaveGame();
            }
			yield return www;
       }
    }
	
     IEnumerator SpawnStageFromMemory(StageID iStageID){
        // Touch is disabled while the prefab loads and comes back 0.2 s after the stage is handed
        // over. There is no loading screen or progress here.
        PlaySceneController.SetTouchEnabled(false);
     	if(stageLoadedBundles[iStageID] != null){
     	    print("bundle retrieved, loading asset from bundle");
			 AssetBundle memoryBundle = stageLoadedBundles[iStageID] as AssetBundle;
			 AssetBundleRequest request = memoryBundle.LoadAsync((string)stageBundlePrefabMap[iStageID], typeof(GameObject));
			 
			 while(!request.isDone) {
				yield return new WaitForSeconds(.1f);
			 }
			 
		    PlayScene.instance.LoadStageFromAssetBundleRequested(request, iStageID);
     	} else {
			print("Cannot find StagePrefab to load!");
			Debug.LogError("Cannot find StagePrefab to load!");
     	}
		
		isLoadingStage = false;
		stageloadPercentage = 0;
        yield return new WaitForSeconds(.2f);
        PlaySceneController.SetTouchEnabled(true);
     }
	
	IEnumerator AysyncWaitSpawnStageFromMemory(StageID iStageID){
		GameObject myloader = CreateLoadingScreen();
		
		bool hasFailed = false;
		float downloadTimer = 0;
		// Waiting goes on while the preload entry is true. It ends when the entry becomes false,
		// when the entry is gone (which sets hasFailed and leaves after one more wait), or when a
		// connection check fails.
		while(hasFailed == false && (stageLoadingBundles.Contains(iStageID) == false || (bool)stageLoadingBundles[iStageID])){
			if(stageLoadingBundles.Contains(iStageID) == false) {
				hasFailed = true;
			}
			yield return new WaitForSeconds(.5f);
			 				downloadTimer += .5f;
				if(downloadTimer > 5) {
					GameModel.instance.serverHandler.CheckConnectionToGHServer();
					yield return new WaitForSeconds(1f);
					if(GameModel.instance.serverHandler.isConnectedToGHServer == false) {
						hasFailed = true;
						break;
					} else {
						downloadTimer = 0;
					}
				}			
		}
		
		if(hasFailed) {
				PlayScene.instance.LoadDefaultStage();
				LoadingScreenFailedNotify(myloader.GetComponent<LoadingScreenScript>());
				GHTool.CreateAlertPanel(Localization.GetLocalizedString(LocalizedStringID.CantLoad), Localization.GetLocalizedString(LocalizedStringID.NeedInternetToLoadArea));
		} else if(stageLoadedBundles[iStageID] != null){
		    print("bundle retrieved, loading asset from bundle");
			 AssetBundle memoryBundle = stageLoadedBundles[iStageID] as AssetBundle;
			 AssetBundleRequest request = memoryBundle.LoadAsync((string)stageBundlePrefabMap[iStageID], typeof(GameObject));
			 
			 while(!request.isDone) {
				 // Only the prefab load is measured here, so progress uses the full 0 to 1 range.
				 stageloadPercentage = request.progress;
				yield return new WaitForSeconds(.1f);
			 }
			 
		    PlayScene.instance.LoadStageFromAssetBundleRequested(request, iStageID);
     	} else {
			print("Cannot find StagePrefab to load!");
			Debug.LogError("Cannot find StagePrefab to load!");
			PlayScene.instance.LoadDefaultStage();
			LoadingScreenFailedNotify(myloader.GetComponent<LoadingScreenScript>());
     	}
		
		// Both values are reset whatever the outcome, including after a failure.
		isLoadingStage = false;		
		stageloadPercentage = 0;
	}
}
