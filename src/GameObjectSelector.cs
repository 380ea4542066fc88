/*
 * Collects the children of objectHolder, or of itself when none is set, hides them all, and shows
 * only the one at selectedIndex. Next and Prev step the index with wraparound. loaded tells other
 * code that the objects list exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameObjectSelector : MonoBehaviour {
	public int selectedIndex = 0;
	public GameObject objectHolder;
	public bool loaded;
	public List<GameObject> objects;
	
	/// <summary>
	/// -1 means nothing is shown yet, so the first update only activates and has nothing to hide.
	/// </summary>
	int oldIndex = -1;
	
	void Start () {
		if (objectHolder == null) {
			objectHolder = gameObject;
		}
		
		objects = new List<GameObject>();
		
		foreach (Transform trans in objectHolder.transform) {
			objects.Add(trans.gameObject);
			trans.gameObject.SetActive(false);
		}
		
		UpdateSelectedObject();
		loaded = true;
	}
	
	public void UpdateSelectedObject() {
		if (selectedIndex != oldIndex) {
			if (oldIndex > -1) {
				objects[oldIndex].SetActive(false);
			}
			oldIndex = selectedIndex;
			objects[selectedIndex].SetActive(true);
		}
	}
	
	public void Next() {
		// The index wraps forward: with 3 objects, index 2 goes to 0.
		selectedIndex = (selectedIndex + 1) % (objects.Count);
		UpdateSelectedObject();
	}
	
	public void Prev() {
		selectedIndex = selectedIndex-1;
		// The index wraps backward: index 0 goes to Count - 1.
		if (selectedIndex <= -1) {
			selectedIndex = objects.Count - 1;
		}
		UpdateSelectedObject();
	}
}
