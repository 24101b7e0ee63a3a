using UnityEngine;

/// <summary>
/// The loading window over the play scene while a stage or a photo loads. It goes away by itself
/// when the new stage is in, when the photo picker answers, or when the load has failed.
/// </summary>
public class LoadingScreenScript : MonoBehaviour
{
	public SpriteText loadingText;
	public bool hasFailedToLoad = false;

	void Start()
	{
		GameModel.instance.fontModel.SetLoadingTextFont(loadingText);
		StageHandler.stageChangedDelegate += StageChangedHandler;
		GHPluginHandler.photoChooserSucceededEvent += PhotoSucceededHandler;
		GHPluginHandler.cameraPhotoSucceededEvent += PhotoSucceededHandler;
		GHPluginHandler.photoChooserFailedEvent += PhotoFailedHandler;
		GHPluginHandler.cameraPhotoFailedEvent += PhotoFailedHandler;
	}

	void Update()
	{
		if (hasFailedToLoad)
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		StageHandler.stageChangedDelegate -= StageChangedHandler;
		GHPluginHandler.photoChooserSucceededEvent -= PhotoSucceededHandler;
		GHPluginHandler.cameraPhotoSucceededEvent -= PhotoSucceededHandler;
		GHPluginHandler.photoChooserFailedEvent -= PhotoFailedHandler;
		GHPluginHandler.cameraPhotoFailedEvent -= PhotoFailedHandler;
	}

	private void StageChangedHandler(StageID iStageID)
	{
		Destroy(gameObject);
	}

	private void PhotoSucceededHandler(string iPath)
	{
		Destroy(gameObject);
	}

	private void PhotoFailedHandler()
	{
		Destroy(gameObject);
	}
}
