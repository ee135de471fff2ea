// Stand-in for TextureScale: resizes a texture's pixels in place, nearest neighbour.
using System;
using UnityEngine;

public static class TextureScale {
    public static void Point(Texture2D tex, int newWidth, int newHeight) {
        newWidth = Math.Max(0, newWidth);
        newHeight = Math.Max(0, newHeight);
        byte[] pixels = new byte[newWidth * newHeight * 4];
        if (tex.width > 0 && tex.height > 0)
            for (int y = 0; y < newHeight; y++)
                for (int x = 0; x < newWidth; x++)
                    Array.Copy(tex.pixels, (y * tex.height / newHeight * tex.width + x * tex.width / newWidth) * 4, pixels, (y * newWidth + x) * 4, 4);
        tex.resize(newWidth, newHeight, pixels);
    }
}
