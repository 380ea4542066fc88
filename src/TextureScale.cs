/*
 * Resamples a texture on the CPU by bilinear interpolation: the whole new pixel array is computed
 * from the old pixels first, and only then is the texture resized and refilled.
 */
using UnityEngine;

public static class TextureScale {
	/// <summary>
	/// Resizes tex in place, each new pixel interpolated from its four nearest old ones.
	/// </summary>
	public static void Bilinear (Texture2D tex, int newWidth, int newHeight) {
		Color[] oldColors = tex.GetPixels();
		int w = tex.width;
		int h = tex.height;
		// Corners map onto corners: going from 5 to 3 pixels wide gives ratioX = 4 / 2 = 2, so new
		// x 0, 1 and 2 read old x 0, 2 and 4.
		float ratioX = (w - 1f) / (newWidth - 1);
		float ratioY = (h - 1f) / (newHeight - 1);
		Color[] newColors = new Color[newWidth * newHeight];

		for (int y = 0; y < newHeight; y++) {
			float fy = y * ratioY;
			int y0 = Mathf.FloorToInt(fy);
			int y1 = Mathf.Min(y0 + 1, h - 1);
			for (int x = 0; x < newWidth; x++) {
				float fx = x * ratioX;
				int x0 = Mathf.FloorToInt(fx);
				int x1 = Mathf.Min(x0 + 1, w - 1);
				Color bottom = Color.Lerp(oldColors[y0 * w + x0], oldColors[y0 * w + x1], fx - x0);
				Color top = Color.Lerp(oldColors[y1 * w + x0], oldColors[y1 * w + x1], fx - x0);
				newColors[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
			}
		}

		tex.Resize(newWidth, newHeight);
		tex.SetPixels(newColors);
		tex.Apply();
	}
}
