// Builds in code each scene the scripts load, with the objects, names, components and references they
// look up or bind. No art: sprites and renderers get plain sizes, clips plain lengths.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Register pairs each scene name with the method that builds it; Store gets nothing but a tagged
/// main camera.
/// </summary>
public static class Scenes {
	public static void Register() {
		Engine.Scene("MainMenu", MainMenu);
		Engine.Scene("CharacterSelector", CharacterSelector);
		Engine.Scene("LevelSelector", LevelSelector);
		Engine.Scene("Game", Game);
		Engine.Scene("Store", () => MainCamera());
	}

	// Presses the n-th active object of that name that has a button.
	public static bool Tap(string name, int n = 1) {
		// Objects are matched by exact name, and those without a tk2dButton are dropped before
		// counting, so n counts buttons only. If the first "Share" has no button and the second
		// has one, n = 1 presses the second. An n below 1 skips none and acts as 1.
		tk2dButton button = Engine.Live().Where(go => go.name == name).Select(go => go.GetComponent<tk2dButton>()).Where(b => b != null).Skip(n - 1).FirstOrDefault();
		if (button != null) button.Press();
		return button != null;
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true) {
		GameObject go = new GameObject(name);
		// The parent is set first, so x and y are offsets from it; with no parent they are world
		// coordinates.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	static Renderer Sized(GameObject go, float w, float h) {
		Renderer r = Add<Renderer>(go);
		r.size = new Vector3(w, h, 1f);
		return r;
	}

	static GameObject Sprite(string name, GameObject parent, float x, float y, float w, float h, bool active = true) {
		GameObject go = Obj(name, parent, x, y, active);
		Sized(go, w, h);
		Add<tk2dSprite>(go);
		return go;
	}

	static GameObject Text(string name, GameObject parent, float x, float y, string text, bool active = true) {
		GameObject go = Obj(name, parent, x, y, active);
		Add<TextMesh>(go).text = text;
		return go;
	}

	static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string message) {
		// Every button starts 1 by 0.5 units with a tk2dSprite; Back in LevelSelector is resized
		// afterwards.
		GameObject go = Sprite(name, parent, x, y, 1f, 0.5f);
		tk2dButton b = Add<tk2dButton>(go);
		b.targetObject = target;
		b.messageName = message;
		return go;
	}

	/// <summary>
	/// The length is kept as samples at 44100 a second and truncated by the cast: 1 second is 44100
	/// samples, and the 60-second menu music is 2646000.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return new AudioClip { name = name, samples = (int)(seconds * 44100) }; }

	static AudioSource Sound(string name) {
		AudioSource a = Add<AudioSource>(Obj(name));
		a.clip = Clip(name, 1f);
		return a;
	}

	static Camera MainCamera() {
		GameObject go = Obj("Main Camera");
		// The MainCamera tag lets lookups by tag find this camera; z = -10 puts it in front of
		// objects built at z = 0.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		return Add<Camera>(go);
	}

	static void MainMenu() {
		Add<tk2dCamera>(MainCamera().gameObject);
		// Prefabs is inactive, so the sunburst built under it is inactive in the hierarchy and
		// goes to Main as a prefab reference.
		GameObject prefabs = Obj("Prefabs", null, 0f, 0f, false);

		// The top bar, kept across scenes once it has started.
		GameObject barCamera = Obj("Top Bar Camera");
		Add<Camera>(barCamera);
		// The bar itself starts inactive under its camera and is given to Main as topBarPrefab.
		GameObject bar = Obj("Top Bar", barCamera, 0f, 0f, false);
		TopBarController top = Add<TopBarController>(bar);
		top.useCamera = barCamera.camera;
		top.barBG = Obj("Bar BG", bar, 0f, -0.5f);
		// Bar BG is 6.7 wide about x = 0 and spans -3.35 to 3.35, so the player image at -2.8 and
		// the mute button at 2.9 sit inside it.
		Sized(top.barBG, 6.7f, 1f);
		// Coins and Character are buttons aimed at the bar, the object holding TopBarController;
		// TopBarCoins and TopBarCharacter are added to the button objects themselves.
		top.topBarCoins = Add<TopBarCoins>(Button("Coins", bar, 2f, -0.5f, bar, "CoinsTap"));
		top.topBarCoins.coinsText = Text("Coins Text", top.topBarCoins.gameObject, 0f, 0f, "0");
		top.topBarCharacter = Add<TopBarCharacter>(Button("Character", bar, -1f, -0.5f, bar, "ChangeCharacter"));
		top.topBarCharacter.text = Text("Name", top.topBarCharacter.gameObject, 0f, 0f, "");
		// Scaled to 0.05, which Print reports as scale (0.05, 0.05).
		top.topBarCharacter.text.transform.localScale = new Vector3(0.05f, 0.05f, 1f);
		GameObject mute = Button("Mute", bar, 2.9f, -0.5f, bar, "MuteToggle");
		top.muteIconSpriteOn = Obj("Mute On", mute);
		top.muteIconSpriteOff = Obj("Mute Off", mute);
		PlayerImageController image = Add<PlayerImageController>(Obj("Player Image", bar, -2.8f, -0.5f));
		image.maskQuad = Obj("Mask Quad", image.gameObject);
		Sized(image.maskQuad, 0.8f, 0.8f);
		image.maskSprite = Sprite("Mask Sprite", image.gameObject, 0f, 0f, 0.8f, 0.8f);

		GameObject sunburst = Obj("Sunburst", prefabs);
		SunburstController sc = Add<SunburstController>(sunburst);
		sc.speed = 20f;
		// The looping menu music sits on the sunburst object itself, so it comes along with the
		// sunburst prefab.
		AudioSource music = Add<AudioSource>(sunburst);
		music.clip = Clip("Menu Music", 60f);
		music.loop = true;
		sc.sunburst = Obj("Burst", sunburst);
		Sized(sc.sunburst, 4f, 4f);
		Add<ParticleSystem>(sc.sunburst);

		GameObject main = Obj("Main");
		Main m = Add<Main>(main);
		m.topBarPrefab = bar;
		m.sunburstPrefab = sunburst;
		Button("Play", null, 0f, 0f, main, "Play");
		Button("Leaderboard", null, 0f, -1f, main, "ShowLeaderboard");
		Button("Achievements", null, 0f, -2f, main, "ShowAchievements");
		Add<Stretch2DSprite>(Sprite("Background", null, 0f, 0f, 4f, 4f));
	}

	static GameObject Alert(string name, string message, Dictionary<string, string> buttons, GameObject target) {
		GameObject alert = Obj(name, null, 0f, -3f, false);
		Add<AlertController>(alert);
		Text("Message", alert, 0f, 0.5f, message);
		// Buttons are centred and 1.2 units apart, in the dictionary's enumeration order: with
		// two, x runs -0.6 then 0.6; with one, x is 0.
		float x = -0.6f * (buttons.Count - 1);
		foreach (KeyValuePair<string, string> b in buttons) { Button(b.Key, alert, x, -0.5f, target, b.Value); x += 1.2f; }
		return alert;
	}

	static void CharacterSelector() {
		Camera camera = MainCamera();
		GameObject shot = Obj("Shot Camera");
		// The shot camera sits 2.5 units right of the main one; the main camera's ScreenshotCamera
		// goes to scForShare and this one's to scForPlay.
		shot.transform.position = new Vector3(2.5f, 0f, -10f);

		GameObject maker = Obj("Character Maker");
		CharacterMakerController cm = Add<CharacterMakerController>(maker);
		cm.editMode = true;
		cm.useCamera = camera;
		cm.useCameraForShot = Add<Camera>(shot);
		cm.scForShare = Add<ScreenshotCamera>(camera.gameObject);
		cm.scForPlay = Add<ScreenshotCamera>(shot);
		cm.mask = Sprite("Mask", maker, 0f, 0.5f, 1f, 1f);
		MaskController mask = Add<MaskController>(cm.mask);
		mask.characterMakerController = cm;
		cm.topList = Obj("Heads", maker, 0f, 1.5f);
		cm.bottomList = Obj("Bodies", maker, 0f, -0.5f);
		// Four heads and four bodies all sit at local (0, 0) under their lists, so they overlap.
		for (int i = 0; i < 4; i++) {
			Sprite("Head " + i, cm.topList, 0f, 0f, 1f, 0.5f);
			Sprite("Body " + i, cm.bottomList, 0f, 0f, 1f, 0.8f);
		}
		Add<GameObjectSelector>(cm.topList);
		Add<GameObjectSelector>(cm.bottomList);
		cm.topLock = Obj("Head Lock", maker, 1f, 1.5f);
		cm.bottomLock = Obj("Body Lock", maker, 1f, -0.5f);
		// Both locks start at zero scale, so they have no visible size until they are rescaled.
		cm.topLock.transform.localScale = cm.bottomLock.transform.localScale = new Vector3(0f, 0f, 1f);

		cm.characterName = Obj("Character Name", null, 0f, -2f);
		Sized(cm.characterName, 4f, 0.6f);
		Add<CharacterMakerNameController>(cm.characterName).characterNameStyle = new GUIStyle();

		// Every alert's buttons aim at the maker object; only the not-bought alert is stored as
		// its AlertController, and the rest as GameObjects.
		cm.facebookAlert = Alert("Facebook Alert", "Share your character?", new Dictionary<string, string> { { "Share Now", "ShareNow" }, { "Share Cancel", "ShareCancel" } }, maker);
		cm.shareSuccessAlert = Alert("Share Success Alert", "Shared!", new Dictionary<string, string> { { "Share Success OK", "ShareSuccessOK" } }, maker);
		cm.characterValidationAlert = Alert("Validation Alert", "Enter a name", new Dictionary<string, string> { { "Validation OK", "CharacterValidationOK" } }, maker);
		cm.notBoughtYetAlert = Alert("Not Bought Alert", "Buy this part first", new Dictionary<string, string> { { "Not Bought OK", "NotBoughtYetOK" } }, maker).GetComponent<AlertController>();

		SimpleColorPicker picker = Add<SimpleColorPicker>(Obj("Color Picker"));
		picker.possibleColors.AddRange(new[] { Color.white, Color.red, Color.green, new Color(0f, 0f, 1f), new Color(1f, 1f, 0f), new Color(1f, 0f, 1f) });
		picker.target = cm.mask;
		picker.texture = new Texture2D(1, 1);
		picker.textureLock = new Texture2D(1, 1);
		// The chained assignments give the maker and the mask the same picker, and below, the same
		// buy dialog.
		cm.colorPicker = mask.colorPicker = picker;

		// The dialog starts inactive: BuyConfirmDialog.Purchase activates it and Answer
		// deactivates it. Yes and No aim at the dialog itself, which holds YesClick and NoClick.
		GameObject dialog = Obj("Buy Confirm Dialog", null, 0f, 0f, false);
		cm.buyConfirmDialog = mask.buyConfirmDialog = Add<BuyConfirmDialog>(dialog);
		// Purchase writes the title and price into this text and parents the item's icon to the
		// dialog.
		cm.buyConfirmDialog.text = Text("Dialog Text", dialog, 0f, 1f, "").GetComponent<TextMesh>();
		mask.colorBlock = Sprite("Color Block", dialog, 0f, 0f, 1f, 1f);
		Button("Yes", dialog, -0.6f, -1f, dialog, "YesClick");
		Button("No", dialog, 0.6f, -1f, dialog, "NoClick");

		Add<CharacterMakerControllerInit>(Obj("Init")).mainCharacterMakerController = cm;
		// Prev and Next aim at the lists, whose GameObjectSelectors hold the parts; Buy, Save and
		// Share aim at the maker.
		Button("Prev Head", null, -1.5f, 1.5f, cm.topList, "Prev");
		Button("Next Head", null, 1.5f, 1.5f, cm.topList, "Next");
		Button("Prev Body", null, -1.5f, -0.5f, cm.bottomList, "Prev");
		Button("Next Body", null, 1.5f, -0.5f, cm.bottomList, "Next");
		Button("Buy Head", null, 2.5f, 1.5f, maker, "BuyCurrentTop");
		Button("Buy Body", null, 2.5f, -0.5f, maker, "BuyCurrentBottom");
		Button("Save", null, 1f, -3.2f, maker, "SaveCharacter");
		Button("Share", null, -1f, -3.2f, maker, "Share");
	}

	static void LevelSelector() {
		// A 2D Toolkit camera for a 320x480 layout at 100 pixels a unit: a view 3.2 units wide.
		Camera camera = MainCamera();
		// orthographicSize is half the view height: 2.4 gives 4.8 units, which is 480 pixels at
		// 100 a unit.
		camera.orthographicSize = 2.4f;
		LevelSelectorController ls = Add<LevelSelectorController>(Obj("Level Selector"));
		ls.useCamera = Add<tk2dCamera>(camera.gameObject);
		// There is one level per file in Resources/Levels beside the executable; every file there
		// counts, and a missing folder throws DirectoryNotFoundException.
		ls.amountOfLevels = Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Levels")).Length;
		// The tile's art, 0.8 units square, is anchored at its lower left.
		GameObject tile = Sprite("Tile Prototype", null, 0f, 0f, 0.8f, 0.8f, false);
		// The center (0.4, 0.4) is half the 0.8 size, so the box spans 0 to 0.8 from the tile's
		// position.
		tile.renderer.center = new Vector3(0.4f, 0.4f, 0f);
		Add<LevelTileController>(tile);
		// The tile is its own button target and sends ClickLevel to the LevelTileController on it.
		tk2dButton b = Add<tk2dButton>(tile);
		b.targetObject = tile;
		b.messageName = "ClickLevel";
		Text("Level Number", tile, 0.4f, 0.5f, "");
		Obj("Lock", tile, 0.4f, 0.4f, false);
		Text("Time", tile, 0.4f, 0.15f, "", false);
		Obj("New", tile, 0.7f, 0.7f, false);
		ls.tilePrototype = tile;
		ls.backButton = Button("Back", null, 0f, -2f, ls.gameObject, "BackClick");
		// Back is shrunk from the default button size of 1 by 0.5 to 0.6 by 0.4.
		ls.backButton.renderer.size = new Vector3(0.6f, 0.4f, 1f);
	}

	// A line from its start at the origin to its end point, with a box around it, scaled to 4 units
	// high: LevelLineRenderer reads the scale as the line's extent.
	static GameObject Line(string name, GameObject parent, float endX) {
		GameObject go = Obj(name, parent);
		go.tag = "Line";
		go.transform.localScale = new Vector3(1f, 4f, 1f);
		LineController lc = Add<LineController>(go);
		lc.points.Add(new LinePoint { start = new Vector2(0f, 0f), end = new Vector2(endX, 1f) });
		// The box is the line's horizontal reach plus 0.4: endX 2 or -2 gives 2.4, and Straight
		// gives 0.4. Its centre, at endX / 2 and 0.5, is midway along the line, in local units
		// before the y scale of 4.
		Renderer r = Sized(go, Mathf.Abs((int)endX) + 0.4f, 1f);
		r.center = new Vector3(endX / 2f, 0.5f, 0f);
		Collider2D c = Add<Collider2D>(go);
		c.size = r.size;
		c.center = r.center;
		return go;
	}

	static GameObject Point(string name, GameObject parent, ConnectionPoint type) {
		GameObject go = Sprite(name, parent, 0f, 0f, 0.4f, 0.4f);
		go.tag = "Point";
		Add<PointController>(go).connectionPointType = type;
		// The 0.5 square collider is a little larger than the 0.4 sprite.
		Add<Collider2D>(go).size = new Vector3(0.5f, 0.5f, 1f);
		return go;
	}

	static void Game() {
		Camera camera = MainCamera();
		GameObject player = Obj("Player", null, 0f, -3f);
		PlayerController pc = Add<PlayerController>(player);
		Add<HealthBar>(player);
		Add<Collider2D>(player).size = new Vector3(0.3f, 0.3f, 1f);
		pc.maskQuad = Obj("Mask Quad", player);
		Sized(pc.maskQuad, 0.6f, 0.6f);
		pc.normalParticle = Obj("Particles", player);
		Add<ParticleSystem>(pc.normalParticle);
		pc.startSpeed = 3f;
		pc.useCamera = camera;
		pc.smoothCamera2D = Add<SmoothCamera2D>(camera.gameObject);
		pc.smoothCamera2D.target = player.transform;
		pc.hand = Sprite("Hand", null, 0f, -3.5f, 0.5f, 0.5f);
		Add<HandController>(pc.hand);
		// These texts start inactive; New Record Time is active itself but sits under the inactive
		// New Record.
		pc.tutorial = Text("Tutorial", null, 0f, 0f, "Touch and hold to start", false);
		pc.successText = Text("Success", null, 0f, 1f, "Level complete!", false);
		pc.newRecordText = Text("New Record", null, 0f, 0f, "New record!", false);
		pc.newRecordTimeText = Text("New Record Time", pc.newRecordText, 0f, -0.5f, "");
		pc.releaseToPause = Text("Release To Pause", null, 0f, 0f, "Paused: touch to go on", false);
		pc.fuuuuText = Text("Fuuuu", null, 0f, -6f, "Fuuuu!", false);
		pc.finishParticle = Obj("Finish Particles", null, 0f, 0f, false);
		Add<ParticleSystem>(pc.finishParticle);
		pc.coinSound = Sound("Coin Sound");
		pc.normalSound = Sound("Point Sound");
		pc.gameOverSound = Sound("Game Over Sound");
		pc.levelUpSound = Sound("Level Up Sound");

		pc.radio = Add<RadioController>(Obj("Radio"));
		// One 90-second song, 3969000 samples long; the AudioSource on the radio loops.
		pc.radio.backgroundMusic.Add(Clip("Song", 90f));
		Add<AudioSource>(pc.radio.gameObject).loop = true;

		ScoreManager score = Add<ScoreManager>(Obj("Score", null, 2.5f, 4.3f));
		// ScoreManager writes its time to this TextMesh each Update with two decimals, so it shows
		// 0.00 until the time advances.
		score.timeTM = Add<TextMesh>(score.gameObject);

		pc.lines = Obj("Lines");
		LevelLineRenderer llr = Add<LevelLineRenderer>(pc.lines);
		llr.playerController = pc;
		llr.radio = pc.radio;
		llr.amountOfBlocks = 5;
		llr.prototypes = Obj("Prototypes", pc.lines, 0f, 0f, false);
		Line("Straight", llr.prototypes, 0f);
		Line("Right", llr.prototypes, 2f);
		Line("Left", llr.prototypes, -2f);
		// The four point kinds share one inactive root; the plain point uses
		// ConnectionPoint.Normal, not Point.
		GameObject prefabs = Obj("Point Prefabs", null, 0f, 0f, false);
		llr.pointPrototype = Point("Point", prefabs, ConnectionPoint.Normal);
		llr.coinPrototype = Point("Coin", prefabs, ConnectionPoint.Coin);
		llr.finishPrototype = Point("Finish", prefabs, ConnectionPoint.Finish);
		llr.wisselPrototype = Point("Wissel", prefabs, ConnectionPoint.Wissel);

		pc.gameOver = Obj("Game Over", null, 0f, 0f, false);
		GameOverController goc = Add<GameOverController>(pc.gameOver);
		string[,] buttons = { { "Share", "ShareClick" }, { "Back", "BackClick" }, { "Try Again", "TryAgain" }, { "Next", "NextClick" } };
		// The four buttons sit 1.2 apart starting at x = -1.8, at -1.8, -0.6, 0.6 and 1.8, centred
		// on 0 at y = -6, and each is aimed at the Game Over object itself.
		for (int i = 0; i < 4; i++) goc.buttons.Add(Button(buttons[i, 0], pc.gameOver, -1.8f + 1.2f * i, -6f, pc.gameOver, buttons[i, 1]));
	}
}
