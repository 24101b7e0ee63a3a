// Stands in for the Android device's photo picker and camera behind the game's Java photo plugin (AndroidJavaClass/AndroidJavaObject): both hand back the picture file that GAME_PHOTO names, or fail when none is set.
using System;
using System.IO;
using UnityEngine;

public static class AndroidPhotoPicker
{
	/// <summary>
	/// The setting (an environment variable) that names the picture file, read at each pick.
	/// </summary>
	public static string SETTING = "GAME_PHOTO";

	/// <summary>
	/// The GameObject that the plugin answers by name (UnitySendMessage): it carries GHPluginHandler.
	/// </summary>
	public static string HANDLER_OBJECT = "GHPluginHandler";

	/// <summary>
	/// Plugs the stand-in into the engine's AndroidJavaObject calls.
	/// </summary>
	public static void Plug()
	{
		EngineHost.AndroidPlugin = Call;
	}

	public static object Call(string iMethod, object[] iArgs)
	{
		if (iMethod.EndsWith(".GetPhotoAlbumPath"))
		{
			Pick("photoChooserSucceeded", "photoChooserFailed");
		}
		else if (iMethod.EndsWith(".GetCameraPhotoPath"))
		{
			Pick("cameraPhotoSucceeded", "cameraPhotoFailed");
		}
		return null;
	}

	// The answer comes back later, as the device's picker would give it.
	private static void Pick(string iSucceeded, string iFailed)
	{
		string path = Environment.GetEnvironmentVariable(SETTING);
		AndroidPhotoPickerAnswer answer = new GameObject("AndroidPhotoPicker").AddComponent<AndroidPhotoPickerAnswer>();
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			answer.method = iFailed;
		}
		else
		{
			answer.method = iSucceeded;
			answer.path = Path.GetFullPath(path);
		}
	}
}

/// <summary>
/// Sends the picker's answer to the handler in the frame after the pick, then goes away.
/// </summary>
public class AndroidPhotoPickerAnswer : MonoBehaviour
{
	public string method;
	public string path;

	private void Update()
	{
		GameObject handler = GameObject.Find(AndroidPhotoPicker.HANDLER_OBJECT);
		if (handler == null)
		{
			Debug.LogWarning("AndroidPhotoPicker: no " + AndroidPhotoPicker.HANDLER_OBJECT + " to answer " + method);
		}
		else if (path == null)
		{
			handler.SendMessage(method);
		}
		else
		{
			handler.SendMessage(method, path);
		}
		Destroy(gameObject);
	}
}
