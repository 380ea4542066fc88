using UnityEngine;
using System.Collections;

/// <summary>
/// Reads a screen rect into screenshot at the end of the frame, then calls back.
/// </summary>
public class ScreenshotCamera : MonoBehaviour {
	public Texture2D screenshot;

	public void TakeScreenshot (Rect rect, System.Action callback) {
		StartCoroutine(Take(rect, callback));
	}

	IEnumerator Take (Rect rect, System.Action callback) {
		yield return new WaitForEndOfFrame();
		screenshot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		screenshot.ReadPixels(rect, 0, 0);
		screenshot.Apply();
		callback();
	}
}
