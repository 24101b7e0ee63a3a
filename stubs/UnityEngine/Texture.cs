// Stand-in for the Unity 4 engine API (UnityEngine): Texture and Texture2D keeping real pixels (decode/encode through StbImageSharp / StbImageWriteSharp).
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int mWidth;
		internal int mHeight;

		public int width { get { return mWidth; } }
		public int height { get { return mHeight; } }
	}

	public class Texture2D : Texture
	{
		internal Color[] mPixels;

		public Texture2D(int iWidth, int iHeight)
		{
			mWidth = iWidth;
			mHeight = iHeight;
			mPixels = new Color[iWidth * iHeight];
		}

		public Color[] GetPixels() { return (Color[])mPixels.Clone(); }

		public void SetPixels(Color[] iColors)
		{
			if (iColors.Length < mPixels.Length)
			{
				throw new System.ArgumentException("Texture2D.SetPixels: array size is too small");
			}
			System.Array.Copy(iColors, mPixels, mPixels.Length);
		}

		/// <summary>
		/// Does nothing here because the pixels already live in this object; Unity uploads the
		/// changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		public bool Resize(int iWidth, int iHeight)
		{
			mWidth = iWidth;
			mHeight = iHeight;
			mPixels = new Color[iWidth * iHeight];
			return true;
		}

		// Unity keeps rows bottom-up; image files are top-down.
		public bool LoadImage(byte[] iData)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(iData, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (System.Exception)
			{
				return false;
			}
			if (image == null)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			for (int y = 0; y < mHeight; y++)
			{
				int row = (mHeight - 1 - y) * mWidth * 4;
				for (int x = 0; x < mWidth; x++)
				{
					int i = row + x * 4;
					mPixels[y * mWidth + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[mWidth * mHeight * 4];
			for (int y = 0; y < mHeight; y++)
			{
				int row = (mHeight - 1 - y) * mWidth * 4;
				for (int x = 0; x < mWidth; x++)
				{
					Color32 c = mPixels[y * mWidth + x];
					int i = row + x * 4;
					data[i] = c.r;
					data[i + 1] = c.g;
					data[i + 2] = c.b;
					data[i + 3] = c.a;
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, mWidth, mHeight, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}
}
