// Stand-in for 2D Toolkit (a sprite and camera kit, not served): sprite colour and scale, screen extents, buttons.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public tk2dSpriteDefinition CurrentSprite { get { Renderer r = GetComponent<Renderer>(); return new tk2dSpriteDefinition(r != null ? r.size : Vector3.one); } }
}

public class tk2dSpriteDefinition {
	readonly Vector3 size;
	public tk2dSpriteDefinition(Vector3 size) { this.size = size; }
	public Bounds GetUntrimmedBounds() { return new Bounds(Vector3.zero, size); }
}

public class tk2dCamera : MonoBehaviour {
	public static tk2dCamera Instance;
	void Awake() { Instance = this; }
	// The world-space rectangle the camera on this object sees.
	public Rect ScreenExtents { get {
		Vector3 min = camera.ViewportToWorldPoint(new Vector3(0, 0, 0)), max = camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
		return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	} }
}

public class tk2dButton : MonoBehaviour {
	public GameObject targetObject;
	public string messageName;
	// host: a press
	public void Press() { if (enabled && targetObject != null) targetObject.SendMessage(messageName); }
}
