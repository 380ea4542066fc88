/*
 * Holds only a moveSpeed setting, 0.1 by default, and has no behaviour.
 */
using UnityEngine;

public class MouseCam : MonoBehaviour
{
	public float moveSpeed = 0.1f;
}
