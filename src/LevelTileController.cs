/*
 * Sets up one level tile: it writes the number into the child "Level Number", then shows "Lock"
 * for a locked level. For an unlocked level it shows "New" when the level is marked new and "Time"
 * when a time is recorded. Clicking loads the level through the manager.
 */
using UnityEngine;

public class LevelTileController : MonoBehaviour {
	public int levelNumber;
	
	public void InitLevelTile() {
		// Set its correct number
		foreach(Transform trans in transform) {
			if (trans.name == "Level Number") {
				TextMesh textMesh = trans.GetComponent<TextMesh>();
				textMesh.text = levelNumber + "";
			}
		}
		
		if (!Singleton<Manager>.Instance.data.HasUnLockedLevel(levelNumber)) {
			transform.Find("Lock").gameObject.SetActive(true);
			transform.Find("Time").gameObject.SetActive(false);
		} else {
			// If an unlocked level has no record, or has a time of 0, "Time" keeps whatever active
			// state the tile already had.
			Level level;
			if ((level = Singleton<Manager>.Instance.data.GetLevelForNumber(levelNumber)) != null) {
				// Show a new indicator
				if (level.isNew) {
					GameObject markAsNew = transform.Find("New").gameObject;
					markAsNew.SetActive(true);
				}
				
				// Also show the time if we have done it
				if (level.time != 0) {
					Transform timeTransform = transform.Find("Time");
					timeTransform.gameObject.SetActive(true);
					timeTransform.GetComponent<TextMesh>().text = level.displayTime;
				}
			}
		}
	}
	
	void ClickLevel() {
		Singleton<Manager>.Instance.LoadLevel(levelNumber);
	}
}
