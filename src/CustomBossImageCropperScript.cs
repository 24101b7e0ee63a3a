using UnityEngine;
using System.IO;

/// <summary>
/// The custom boss editor opened on a photo. Its buttons (CustomBossButtonScript) rotate the photo,
/// switch the costume the face will be worn with, and crop: the centre square of the photo becomes
/// the boss face, saved at playerInfo.CUSTOM_FACE_PATH and put on the boss.
/// </summary>
public class CustomBossImageCropperScript : MonoBehaviour
{
	/// <summary>
	/// Carries a CustomBossCostumeScript whose face object wears the cropped photo.
	/// </summary>
	public GameObject costumePrefab;

	private Texture2D photo;

	/// <summary>
	/// How long the costume waits, after switching the boss, before it puts the face on.
	/// </summary>
	private const float COSTUME_WAIT = 0.5f;

	private static BossID[] COSTUMES = new BossID[] { BossID.BossJoeTeacher, BossID.BossElla, BossID.BossMoHoodie, BossID.BossMoArcade };

	public void SetImage(Texture2D iImage, bool iFromLibrary)
	{
		photo = iImage;
	}

	/// <summary>
	/// A quarter turn each press. CropImage keeps the size, so only a square photo turns cleanly.
	/// </summary>
	public void Rotate()
	{
		if (photo == null)
		{
			return;
		}
		CropImage.Rotate(photo, 1);
	}

	public void SwitchCostume()
	{
		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		int index = System.Array.IndexOf(COSTUMES, playerInfo.customBossCostume);
		playerInfo.customBossCostume = COSTUMES[(index + 1) % COSTUMES.Length];
		PlayScene.instance.SwitchBoss(playerInfo.customBossCostume);
	}

	public void Crop()
	{
		if (photo == null)
		{
			return;
		}
		int size = Mathf.Min(photo.width, photo.height);
		CropImage.Crop(photo, size, size, (photo.width - size) / 2, (photo.height - size) / 2);

		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		File.WriteAllBytes(playerInfo.CUSTOM_FACE_PATH, photo.EncodeToPNG());
		playerInfo.customBossFace = playerInfo.CUSTOM_FACE_PATH;
		GameModel.instance.SaveGame();

		WearFace(photo);
		Destroy(gameObject);
	}

	/// <summary>
	/// Puts the saved face on the boss, as the custom boss is chosen: false when no face is saved.
	/// </summary>
	public static bool WearSavedFace()
	{
		string path = GameModel.instance.playerInfo.CUSTOM_FACE_PATH;
		GameObject prefab = PlayScene.instance.customBossImageCropperPrefab;
		if (!File.Exists(path) || prefab == null)
		{
			return false;
		}
		Texture2D face = new Texture2D(2, 2);
		face.LoadImage(File.ReadAllBytes(path));
		return prefab.GetComponent<CustomBossImageCropperScript>().WearFace(face);
	}

	private bool WearFace(Texture2D iFace)
	{
		if (costumePrefab == null)
		{
			return false;
		}
		// The costume switches the boss in its Start and moves the face onto it when destroyed.
		GameObject costumeGO = Instantiate(costumePrefab) as GameObject;
		CustomBossCostumeScript costume = costumeGO.GetComponent<CustomBossCostumeScript>();
		if (costume != null && costume.face != null)
		{
			costume.face.name = "CustomFace";
			if (costume.face.renderer != null)
			{
				costume.face.renderer.material.mainTexture = iFace;
			}
		}
		Destroy(costumeGO, COSTUME_WAIT);
		return true;
	}
}
