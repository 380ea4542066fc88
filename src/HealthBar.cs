/*
 * Keeps a health value that the horizontal input axis changes each frame, clamped to the range 0
 * to maxHealth. Start builds a one-pixel red texture and a one-pixel green texture. It also builds
 * a screen rectangle placed near the top-left and sized by the manager's densityScale.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {
    public Rect box;
    public Vector3 box_;
    public float health = 50;
    public int maxHealth = 100;

    private Texture2D background;
    private Texture2D foreground;

    void Start ()
    {
    	// The viewport point (0.04, 0.0445) is turned into screen pixels; on a 1000x800 screen
    	// that is (40, 35.6).
    	box_ = Camera.main.ViewportToScreenPoint(new Vector3(0.04f, 1f - 0.9555f, 0));
		box = new Rect(
			box_.x, box_.y, // Position
			50 * Singleton<Manager>.Instance.densityScale, 5 * Singleton<Manager>.Instance.densityScale
		);

        background = new Texture2D(1, 1, TextureFormat.RGB24, false);
        foreground = new Texture2D(1, 1, TextureFormat.RGB24, false);
        
        background.SetPixel(0, 0, Color.red);
        foreground.SetPixel(0, 0, Color.green);
        
        background.Apply();
        foreground.Apply();
      }

    void Update ()
    {
        // The raw axis is -1, 0 or 1, so holding a direction changes health by one unit per frame.
        health += Input.GetAxisRaw("Horizontal");
        
        // Make sure health doesnt go below 0 or above max
        if(health < 0)
            health = 0;
        if(health>maxHealth)
            health = maxHealth;
    }
}
