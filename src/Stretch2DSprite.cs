/*
 * On Start, rescales a tk2d sprite so that its untrimmed size fills the camera's screen extents on
 * each chosen axis. Without an assigned camera it uses tk2dCamera.Instance.
 */
using UnityEngine;

public class Stretch2DSprite : MonoBehaviour
{
    public tk2dCamera tk2dCamera;
    public bool scaleX = true;
    public bool scaleY = true;

    void Start()
    {
        if (this.tk2dCamera == null)
			this.tk2dCamera = global::tk2dCamera.Instance;

        tk2dSprite sprite = GetComponent<tk2dSprite>();
        // The scale is the screen extent divided by the sprite's untrimmed size. For example, a
        // width of 20 and a sprite width of 4 give scale.x 5. An axis that is turned off keeps its
        // current scale.
        sprite.scale = new Vector3(
                            scaleX ? (this.tk2dCamera.ScreenExtents.width / sprite.CurrentSprite.GetUntrimmedBounds().size.x) : (sprite.scale.x),
                            scaleY ? (this.tk2dCamera.ScreenExtents.height / sprite.CurrentSprite.GetUntrimmedBounds().size.y) : (sprite.scale.y),
                            1.0f);
    }
}
