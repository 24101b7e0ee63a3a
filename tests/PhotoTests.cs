/*
 * Checks the custom-boss photo flow and CropImage's pixel operations. PhotoTests points
 * AndroidPhotoPicker.SETTING at a PNG written into the test's data folder and taps the banner's
 * edit button. It lets the cropper crop, then checks the saved face file and the face the boss
 * wears, both before and after a restart. Every picture encodes each pixel's coordinates in its
 * colour, so any crop or turn is checked by asking which source pixel landed where.
 */
using UnityEngine;
using System.IO;
using Xunit;

/// <summary>
/// The custom boss from a photo as the start joins it: the boss tab's banner (there from level 8 as
/// the game starts) asks the Android photo picker's stand-in, which hands back the picture that
/// GAME_PHOTO names.
/// </summary>
public class PhotoTests : GameTestBase
{
	/// <summary>
	/// The setting is a process-wide environment variable, so it is cleared after each test;
	/// otherwise the test that expects no picture could still find a path.
	/// </summary>
	public override void Dispose()
	{
		System.Environment.SetEnvironmentVariable(AndroidPhotoPicker.SETTING, null);
		base.Dispose();
	}

	private BossMenuBannerScript BannerAtLevel8()
	{
		player.level = 8;
		Restart();
		BossMenuBannerScript banner = Find<BossMenuBannerScript>();
		Assert.NotNull(banner);
		return banner;
	}

	/// <summary>
	/// Red and green hold the coordinates: (1, 0) gives (40, 0, 0, 255) and (4, 3) gives (160, 180,
	/// 0, 255). The largest, x 5 and y 3, give 200 and 180, still within a byte.
	/// </summary>
	private static Color32 PixelAt(int iX, int iY)
	{
		return new Color32((byte)(40 * iX), (byte)(60 * iY), 0, 255);
	}

	// A 6x4 picture whose every pixel tells where it came from.
	private string WritePicture()
	{
		// Index i is pixel (i % 6, i / 6), e.g. i = 7 is (1, 1). Every channel starts as a whole
		// byte, so the 8-bit PNG keeps it exactly and the checks can compare Color32 values.
		Texture2D picture = new Texture2D(6, 4);
		Color[] pixels = new Color[6 * 4];
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = PixelAt(i % 6, i / 6);
		}
		picture.SetPixels(pixels);
		string path = Path.Combine(dataFolder, "picture.png");
		File.WriteAllBytes(path, picture.EncodeToPNG());
		return path;
	}

	private Texture2D FaceOnBoss()
	{
		BossScript boss = PlayScene.instance.GetCurrentBoss();
		Assert.Equal(BossID.BossCustom, boss.bossID);
		Transform face = boss.head.transform.Find("CustomFace");
		Assert.NotNull(face);
		return face.renderer.material.mainTexture as Texture2D;
	}

	[Fact]
	public void APickedPictureIsCroppedToTheFaceThatTheBossWearsAfterARestart()
	{
		BossMenuBannerScript banner = BannerAtLevel8();
		System.Environment.SetEnvironmentVariable(AndroidPhotoPicker.SETTING, WritePicture());

		banner.editButton.SimulateTap();
		EngineHost.RunFor(0.5f);
		CustomBossImageCropperScript cropper = Find<CustomBossImageCropperScript>();
		Assert.NotNull(cropper);
		cropper.Crop();
		EngineHost.RunFor(1f);

		// The centre square: 4x4 from x 1.
		Texture2D saved = new Texture2D(2, 2);
		Assert.True(saved.LoadImage(File.ReadAllBytes(player.CUSTOM_FACE_PATH)));
		Assert.Equal(4, saved.width);
		Assert.Equal(4, saved.height);
		Assert.Equal(PixelAt(1, 0), (Color32)saved.GetPixels()[0]);
		// Index 3 * 4 + 3 = 15 is the crop's (3, 3); with the 1-pixel left offset that is source
		// (4, 3).
		Assert.Equal(PixelAt(4, 3), (Color32)saved.GetPixels()[3 * 4 + 3]);
		Assert.Equal(4, FaceOnBoss().width);

		Restart();
		Assert.NotEqual(BossID.BossCustom, PlayScene.instance.GetCurrentBoss().bossID);
		Find<BossMenuBannerScript>().playButton.SimulateTap();
		EngineHost.RunFor(1f);

		Texture2D worn = FaceOnBoss();
		Assert.Equal(4, worn.width);
		Assert.Equal(PixelAt(1, 0), (Color32)worn.GetPixels()[0]);
	}

	[Fact]
	public void WithNoPictureSetThePickerFailsCleanly()
	{
		BossMenuBannerScript banner = BannerAtLevel8();

		banner.editButton.SimulateTap();
		Assert.NotNull(Find<LoadingScreenScript>());
		EngineHost.RunFor(0.5f);

		Assert.Null(Find<LoadingScreenScript>());
		Assert.Null(Find<CustomBossImageCropperScript>());
		Assert.False(File.Exists(player.CUSTOM_FACE_PATH));
		Assert.Null(player.customBossFace);
		Assert.NotEqual(BossID.BossCustom, PlayScene.instance.GetCurrentBoss().bossID);
	}
}

/// <summary>
/// CropImage on a small picture whose every pixel tells where it came from.
/// </summary>
public class CropImageTests
{
	private static Color PixelAt(int iX, int iY)
	{
		return new Color(iX / 4f, iY / 4f, 0f, 1f);
	}

	private static Texture2D MakePicture(int iWidth, int iHeight)
	{
		Texture2D texture = new Texture2D(iWidth, iHeight);
		Color[] pixels = new Color[iWidth * iHeight];
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = PixelAt(i % iWidth, i / iWidth);
		}
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}

	// Rows from the bottom, as GetPixels gives them.
	private static Color Pixel(Texture2D iTexture, int iX, int iY)
	{
		return iTexture.GetPixels()[iY * iTexture.width + iX];
	}

	[Fact]
	public void CropKeepsTheChosenBlock()
	{
		Texture2D texture = MakePicture(4, 3);

		CropImage.Crop(texture, 2, 2, 1, 1);

		Assert.Equal(2, texture.width);
		Assert.Equal(2, texture.height);
		Assert.Equal(PixelAt(1, 1), Pixel(texture, 0, 0));
		Assert.Equal(PixelAt(2, 1), Pixel(texture, 1, 0));
		Assert.Equal(PixelAt(1, 2), Pixel(texture, 0, 1));
		Assert.Equal(PixelAt(2, 2), Pixel(texture, 1, 1));
	}

	[Fact]
	public void CropOutsideThePictureLeavesItUnchanged()
	{
		Texture2D texture = MakePicture(4, 3);

		// A 3x3 block starting 2 in would run past the 4x3 picture, so Crop leaves it as it was.
		CropImage.Crop(texture, 3, 3, 2, 0);

		Assert.Equal(4, texture.width);
		Assert.Equal(3, texture.height);
		Assert.Equal(PixelAt(3, 2), Pixel(texture, 3, 2));
	}

	[Fact]
	public void RotateTurnsASquarePictureByQuarterTurns()
	{
		const int n = 3;
		Texture2D once = MakePicture(n, n);
		Texture2D twice = MakePicture(n, n);
		Texture2D fourTimes = MakePicture(n, n);

		// After one turn the pixel at (x, y) holds source (n - 1 - y, x); e.g. with n = 3 the new
		// (0, 0) is source (2, 0). Two turns give source (n - 1 - x, n - 1 - y), the same as one
		// turn applied twice, and four give the picture back.
		CropImage.Rotate(once, 1);
		CropImage.Rotate(twice, 2);
		CropImage.Rotate(fourTimes, 4);

		for (int y = 0; y < n; y++)
		{
			for (int x = 0; x < n; x++)
			{
				Assert.Equal(PixelAt(n - 1 - y, x), Pixel(once, x, y));
				Assert.Equal(PixelAt(n - 1 - x, n - 1 - y), Pixel(twice, x, y));
				Assert.Equal(PixelAt(x, y), Pixel(fourTimes, x, y));
			}
		}
	}
}
