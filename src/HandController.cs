/*
 * Component with an empty Start and no behavior.
 */
using UnityEngine;

public class HandController : MonoBehaviour {
	void Start() {
	}
}
