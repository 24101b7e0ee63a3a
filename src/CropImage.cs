/*
 * Static helpers that edit a Texture2D in place. Crop keeps a rectangle and Rotate turns the image
 * by quarter turns. Both build a new pixel array from GetPixels and write it back with SetPixels
 * and Apply.
 */
using UnityEngine;

public class CropImage : MonoBehaviour
{
    public static void Crop(Texture2D texture, int width, int height, int startX, int startY)
    {
        int textWidth = texture.width;
        int endY = height + startY;
        int endX = width + startX;

        Color[] oldTextCols = texture.GetPixels();
        Color[] newTextCols = new Color[width * height];

        // A rectangle that runs past the width or height logs a message and leaves the texture
        // unchanged.
        if (endX > texture.width || endY > texture.height)

        {
            print("TRYING TO CROP OUTSIDE OF IMAGE");
            return;
        }

        int counter = 0;
        // GetPixels rows run bottom to top, so startY counts from the bottom edge. For example, a
        // 2x2 crop at (1,1) of a 4-wide texture copies indices 5, 6, 9 and 10.
        for (int j = startY; j < endY; j++)
        {
            for (int i = startX; i < endX; i++)
            {
                newTextCols[counter] = oldTextCols[j * textWidth + i];
                counter++;
            }
        }
        // Resizing comes before SetPixels so the texture size matches the width * height array.
        texture.Resize(width, height);
        texture.SetPixels(newTextCols);
        texture.Apply();
    }

    public static void Crop(Texture2D texture, int width, int height)
    {
        CropImage.Crop(texture, width, height, 0, 0);
    }

    public static void Rotate(Texture2D texture, int rotations)
    {
        // Normalises any count, negatives included, to 0..3: -1 becomes 3 and 5 becomes 1.
        rotations = ((rotations % 4) + 4) % 4;

        if (rotations == 0)
        {
            return;
        }

        Color[] tempTex = texture.GetPixels();
        Color[] oldTexCol = new Color[texture.width * texture.height];
        int w = texture.width;
        int h = texture.height;
        int counter = 0;

        if (rotations == 1)
        {
            // Each source pixel (x, y) lands at (y, w-1-x), a quarter turn clockwise with rows
            // read bottom-up.
            for (int i = w - 1; i >= 0; i--)
            {
                for (int j = 0; j < h; j++)
                {
                    oldTexCol[counter] = tempTex[i + j * w];
                    counter++;
                }
            }
        }
        else if (rotations == 2)
        {
            // Both loops run backwards, reversing the whole array, which is a half turn.
            for (int j = h - 1; j >= 0; j--)
            {
                for (int i = w - 1; i >= 0; i--)
                {
                    oldTexCol[counter] = tempTex[j * w + i];
                    counter++;
                }
            }
        }
        else if (rotations == 3)
        {
            // Each source pixel (x, y) lands at (h-1-y, x), a quarter turn counter-clockwise.
            for (int i = 0; i < w; i++)
            {
                for (int j = h - 1; j >= 0; j--)
                {
                    oldTexCol[counter] = tempTex[i + w * j];
                    counter++;
                }
            }
        }

        texture.SetPixels(oldTexCol);
        texture.Apply();
    }
}
