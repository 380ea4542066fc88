/*
 * Moves the camera sideways so it follows a target, but only after the game has begun.
 * UpdateFollow must be called from outside once per frame, because velocity carries the smoothing
 * state from one call to the next.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour 
{
	public Transform target;
	public float dampTime = 0.15f;

	private Vector3 velocity = Vector3.zero;

	public void UpdateFollow()
	{
		if (target && Singleton<Manager>.Instance.isBegan)
		{
			Vector3 point = camera.WorldToViewportPoint(target.position);
			// The offset between the target and the world point at the centre of the view at the
			// target's depth, which is how far the camera must move to centre the target.
			Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + delta;
			Vector3 tmpPosition = transform.position;

			// Only x is smoothed and applied; y and z stay the same.
			tmpPosition.x = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime).x;

			transform.position = tmpPosition;
		}
	}
}
