using UnityEngine;

/// <summary>
/// Counts the level time while playing, not paused and not over, and shows it in timeTM.
/// </summary>
public class ScoreManager : MonoBehaviour {
	public float time;
	public TextMesh timeTM;

	void Update () {
		Manager manager = Manager.Instance;
		if (manager.isBegan && !manager.isPaused && !manager.isGameOver) {
			time += Time.deltaTime;
		}
		timeTM.text = time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
	}
}
