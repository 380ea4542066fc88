/*
 * Runs a game-over panel. The Open coroutine slides each button to local y -0.5, one after
 * another. It dims and disables the button at index 3 when the level after the current one is
 * still locked. The other handlers share the score on Facebook, reload the Game scene, go to the
 * level selector, or load the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class GameOverController : MonoBehaviour
{
    public List<GameObject> buttons;

	public IEnumerator Open() {
		for (var i=0;i<buttons.Count;i++) {
			GameObject button = buttons[i];
			
			Vector3 pos = button.transform.localPosition;
			HOTween.To(button.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(pos.x, -0.5f, pos.z)));
			
			// The index-3 button gets half alpha on all its sprites and a disabled tk2dButton.
			if (i == 3 && !Singleton<Manager>.Instance.data.HasUnLockedLevel(Singleton<Manager>.Instance.currentLevelNumber + 1)) {
				tk2dSprite[] sprites = button.GetComponentsInChildren<tk2dSprite>();
				foreach (tk2dSprite s in sprites) {
					Color c = s.color;
					c.a = 0.5f;
					s.color = c;
				}
				button.GetComponent<tk2dButton>().enabled = false;
			}
			// The wait grows with i and adds up: button 3 starts after 0 + 0.05 + 0.1 = 0.15
			// seconds.
			yield return new WaitForSeconds(i * 0.05f);
		}
	}

	void ShareClick() {
		Singleton<Manager>.Instance.FacebookLoginIfNeeded(delegate {
			string message = null;
			int score = Singleton<Manager>.Instance.score;
			
			// Let's first define our default
			if (message == null) {
				message = "I just got " + (score) + " points in level " + Singleton<Manager>.Instance.currentLevelNumber + "!";
			}
			
			// If we have the 1st place, make sure we update the message
			if (Singleton<Manager>.Instance.newHiscore) {
				message = "New hiscore! " + message;
			}
			
			FB.Feed(
				string.Empty,
				"https://game.example/play/",
				"Check out my Lined score!",
				"Play Lined",
				message,
				"http://images.example/artwork.png",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				null,
				null
			);
		});
	}
	
	void BackClick() {
		Application.LoadLevel("LevelSelector");
	}
	
	void NextClick() {
		Singleton<Manager>.Instance.LoadLevel(Singleton<Manager>.Instance.currentLevelNumber + 1);
	}
	
	void OnClose() {
		Application.LoadLevel("Game");
	}
	
	/// <summary>
	/// Retrying reuses OnClose, which reloads the Game scene.
	/// </summary>
	void TryAgain() {
		OnClose();
	}
}
