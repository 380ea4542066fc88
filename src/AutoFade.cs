using UnityEngine;
using System.Collections;

/// <summary>
/// Waits the fade out, loads the scene, waits the fade in, then removes itself; draws nothing.
/// </summary>
public class AutoFade : MonoBehaviour {
	public static void LoadLevel (string name, float fadeOut, float fadeIn, Color color) {
		GameObject go = new GameObject("AutoFade");
		DontDestroyOnLoad(go);
		AutoFade fade = go.AddComponent<AutoFade>();
		fade.StartCoroutine(fade.Fade(name, fadeOut, fadeIn));
	}

	IEnumerator Fade (string name, float fadeOut, float fadeIn) {
		yield return new WaitForSeconds(fadeOut);
		Application.LoadLevel(name);
		yield return new WaitForSeconds(fadeIn);
		Destroy(gameObject);
	}
}
