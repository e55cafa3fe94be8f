// Stand-in for TextureScale (Unity community script): rescales a texture's pixels in place, nearest neighbour.
using UnityEngine;

public static class TextureScale
{
    public static void Point(Texture2D texture, int newWidth, int newHeight)
    {
        int oldWidth = texture.width, oldHeight = texture.height;
        Color[] oldPixels = texture.GetPixels();
        Color[] newPixels = new Color[newWidth * newHeight];
        // Runs on one thread, unlike the community script, which splits rows across worker
        // threads.
        for (int y = 0; y < newHeight; y++)
        {
            int sourceRow = (int)((long)y * oldHeight / newHeight) * oldWidth;
            for (int x = 0; x < newWidth; x++)
            {
                newPixels[y * newWidth + x] = oldPixels[sourceRow + (int)((long)x * oldWidth / newWidth)];
            }
        }
        texture.Resize(newWidth, newHeight);
        texture.SetPixels(newPixels);
        texture.Apply();
    }
}
