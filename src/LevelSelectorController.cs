/*
 * Builds the level grid. It shows the shared top bar and sunburst if they exist, and pins the back
 * button near the camera's left edge. It then clones tilePrototype once for each level in a grid
 * four columns wide, and tweens each tile down from the top of the screen. Escape and the back
 * button both load MainMenu.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelSelectorController : MonoBehaviour {
	public int amountOfLevels;
	public GameObject tilePrototype;
	public GameObject backButton;
	public tk2dCamera useCamera;
	public float divisor = 3.4f;
	
	void Start() {
		if (TopBarController.sharedTopBar != null) {
			TopBarController.sharedTopBar.Show(null);
		}
		
		if (SunburstController.sharedSunburst != null) {
			SunburstController.sharedSunburst.StartIfNessecary();
		}
		
		Vector3 vec = backButton.transform.position;
		vec.x = useCamera.ScreenExtents.xMin + 0.4f;
		backButton.transform.position = vec;
		
		// size is the world width of 1/divisor of the viewport, and it is used both as the tile
		// scale and as a factor on the row height.
		float size = (
			Camera.main.ViewportToWorldPoint(new Vector3(1.0f / divisor, 0f, 0f)) -
			Camera.main.ViewportToWorldPoint(Vector3.zero)
		).x;
		
		Vector3 top = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1f, 0f));
		for (int i=0;i<amountOfLevels;i++) {
			// Columns sit at viewport x 0, 0.25, 0.5 and 0.75, and rows drop by 0.18. For example,
			// i = 5 is column 1 and row 1 (integer i/4), which gives x 0.25 and y (0.8 - 0.18) *
			// size.
			vec = Camera.main.ViewportToWorldPoint(new Vector3((i % 4) * 0.25f, (0.8f - Mathf.FloorToInt(i/4) * 0.18f) * size, 0));
			vec.z = 0;
			
			GameObject tile = Instantiate(tilePrototype) as GameObject;
			tile.SetActive(true);
			tile.transform.parent = transform;
			tile.name = "Tile";
			tile.transform.localScale = new Vector3(size, size, 1);
			
			// Move the initial position right
			top.x = vec.x;
			tile.transform.position = top;
			
			LevelTileController ltc = tile.GetComponent<LevelTileController>();
			ltc.levelNumber = 1+i;
			ltc.InitLevelTile();
			
			HOTween.To(tile.transform, 0.5f, new TweenParms().Prop("position", vec).Delay(i*0.05f));
		}
	}

	void BackClick() {
		Application.LoadLevel("MainMenu");
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			BackClick();
		}
	}
}
