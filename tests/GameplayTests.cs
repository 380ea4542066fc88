/*
 * Plays the game end to end through Play. Each test wipes the save with Play.Start, then taps
 * buttons by name, feeds touches, keys, typed text and axis values to Engine, steps frames, and
 * checks the loaded scene, scene objects, SaveData fields and the console lines the services
 * write. Play.Output holds only what was written since the last Start or Restart, because Restart
 * installs a new writer. Manager.Instance, the shared top bar and sunburst, and Engine are static
 * and shared by all tests, so the tests depend on the disabled parallelization in Play and on
 * calling Play.Start first.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

// What a player does, played through the scenes that host/ builds.
public class GameplayTests {
	[Fact]
	public void StartTheGame() {
		// Start deletes the save folder, logs out of Facebook and OpenKit and runs two frames of
		// MainMenu, so this is the data of a first launch.
		SaveData data = Play.Start();
		Assert.NotNull(data);
		Assert.Contains("[Heyzap] started", Play.Output);
		Assert.Contains("[Soomla] currency_coin: Coins", Play.Output);
		Assert.Contains("[Countly] Stopped Playing or went to Main Menu", Play.Output);
		// With no saved character the top bar starts hidden, and 40 frames later it has settled at
		// its hidden position.
		Assert.Equal(TopBarControllerStatus.Hidden, TopBarController.sharedTopBar.status);
		Play.Frames(40);
		Assert.Equal(TopBarController.sharedTopBar.hidePos.y, TopBarController.sharedTopBar.transform.position.y);
		// Kept to check that coming back to MainMenu reuses this sunburst rather than building a
		// second one.
		SunburstController sunburst = SunburstController.sharedSunburst;
		Play.Tap("Play");
		Play.Frames(1);
		// Escape one frame after reaching the character maker returns to MainMenu within two
		// frames.
		Engine.Key(KeyCode.Escape);
		Play.Frames(2);
		Assert.Equal("MainMenu", Play.Scene);
		Assert.Same(sunburst, SunburstController.sharedSunburst);
		Assert.Single(Engine.Live(), go => go.GetComponent<SunburstController>() != null);
	}

	[Fact]
	public void PlayGoesToTheCharacterFirst() {
		Play.Start();
		Play.Tap("Play");
		// With no saved character Play opens the character maker. Restart keeps the save folder,
		// and once a character exists Play skips to the level selector.
		Assert.Equal("CharacterSelector", Play.Scene);
		Play.Restart();
		Play.WithCharacter();
		Play.Tap("Play");
		Assert.Equal("LevelSelector", Play.Scene);
	}

	[Fact]
	public void LeaderboardsAndAchievementsLogInFirst() {
		Play.Start();
		Play.Tap("Leaderboard");
		// Carriage returns are stripped so the check holds with either line ending; the login line
		// must come directly before the leaderboard line.
		Assert.Contains("[OpenKit] login\n[OpenKit] leaderboards shown", Play.Output.Replace("\r", ""));
		Play.Tap("Achievements");
		Assert.Contains("[OpenKit] achievements shown", Play.Output);
		// Only one login line is in the whole output, so the second button reuses the session.
		Assert.Single(Play.Output.Split('\n'), l => l.StartsWith("[OpenKit] login"));
	}

	[Fact]
	public void EscapeGoesBackAndQuits() {
		Play.Start();
		Play.WithCharacter();
		// Each pair is a scene and the scene Escape leads back to; each scene gets 70 frames
		// before the key is sent.
		foreach (string[] step in new[] { new[] { "CharacterSelector", "MainMenu" }, new[] { "LevelSelector", "MainMenu" }, new[] { "Game", "LevelSelector" } }) {
			// The game scene is entered through Manager.LoadLevel with level 1, the others by
			// scene name.
			if (step[0] == "Game") Manager.Instance.LoadLevel(1); else Application.LoadLevel(step[0]);
			Play.Frames(70);
			Assert.Equal(step[0], Play.Scene);
			Engine.Key(KeyCode.Escape);
			Play.Frames(1);
			Assert.Equal(step[1], Play.Scene);
		}
		// Through the host: a quit from the main menu still sends the app to the background, which saves.
		Console.SetIn(new StringReader("frames 2\nkey Escape\nframes 1\n"));
		// Main reads its commands from standard input: two frames, an Escape, then one frame.
		Program.Main();
		Assert.True(Engine.quit);
		// Restart reloads from the save folder, so a non-null character shows the quit wrote it to
		// disk.
		Assert.NotNull(Play.Restart().character);
	}

	[Fact]
	public void MakeACharacter() {
		SaveData data = Play.Start();
		Play.Tap("Play", 3);
		// Three frames after Play the maker is up. A fresh save has index 1 unlocked for part 0
		// (heads) and part 1 (bodies), but not index 2.
		Assert.True(data.HasUnLockedCharacterIndex(0, 1) && data.HasUnLockedCharacterIndex(1, 1));
		Assert.False(data.HasUnLockedCharacterIndex(0, 2));
		GameObjectSelector heads = GameObject.Find("Heads").GetComponent<GameObjectSelector>();
		Play.Tap("Prev Head");
		// Prev from the first head wraps to index 3, and only that head's object is active.
		Assert.Equal(3, heads.selectedIndex);
		Assert.Equal("Head 3", heads.objects.Single(o => o.activeSelf).name);
		Play.Tap("Next Head", 40);
		Assert.Equal(0, heads.selectedIndex);
		Assert.Equal(0f, GameObject.Find("Head Lock").transform.localScale.x);
		Play.Tap("Next Head");
		Play.Tap("Next Head", 40);
		// The lock overlay has shrunk to 0 on head 0; on head 2, which a fresh save has not
		// unlocked, it grows to 1 within 40 frames.
		Assert.Equal(1f, GameObject.Find("Head Lock").transform.localScale.x, 3);

		CharacterMakerNameController field = GameObject.Find("Character Name").GetComponent<CharacterMakerNameController>();
		// The field starts with a name filled in; a touch at (320, 288) falls inside it and clears
		// it.
		Assert.NotEqual(string.Empty, field._player_name);
		// The field is 384 pixels wide.
		Assert.Equal(30, field.characterNameStyle.fontSize);
		Engine.Touch(320, 288);
		Play.Frames(1);
		Engine.Release();
		Assert.Equal(string.Empty, field._player_name);
		Engine.Type("abcdefghijklmnopqrstuvwxyz");
		Play.Frames(1);
		// Of 26 typed letters only the first 20 are kept.
		Assert.Equal("abcdefghijklmnopqrst", field._player_name);

		// The colour swatches run along the bottom of the screen: the second is red.
		Engine.Touch(160, 50);
		Play.Frames(1);
		Engine.Release();
		// The swatch colour goes straight onto the Mask sprite; a fresh save has green unlocked
		// and blue locked.
		Assert.Equal(Color.red, GameObject.Find("Mask").GetComponent<tk2dSprite>().color);
		Assert.True(data.HasUnLockedColor(Color.green));
		Assert.False(data.HasUnLockedColor(new Color(0f, 0f, 1f)));

		// A saved red character comes back red, and the white swatch still turns it white.
		Play.WithCharacter();
		Application.LoadLevel("CharacterSelector");
		Play.Frames(3);
		// Three frames after loading, the selector shows the saved red; the swatch at (50, 50) is
		// white.
		Assert.Equal(Color.red, GameObject.Find("Mask").GetComponent<tk2dSprite>().color);
		Engine.Touch(50, 50);
		Play.Frames(1);
		Engine.Release();
		Assert.Equal(Color.white, GameObject.Find("Mask").GetComponent<tk2dSprite>().color);
	}

	[Fact]
	public void BuyALockedPartOrColour() {
		SaveData data = Play.Start();
		data.totalCoins = 25;
		Play.Tap("Play", 3);
		Play.Tap("Next Head");
		Play.Tap("Next Head");
		Play.Tap("Buy Head");
		// With 25 coins, head index 2 is offered for 20; Yes leaves 5, unlocks it and closes the
		// dialog.
		Assert.Equal("Character Part 20", GameObject.Find("Dialog Text").GetComponent<TextMesh>().text);
		Play.Tap("Yes");
		Assert.Equal(5, data.totalCoins);
		Assert.True(data.HasUnLockedCharacterIndex(0, 2));
		Assert.Null(GameObject.Find("Buy Confirm Dialog"));

		Play.Tap("Next Body");
		Play.Tap("Next Body");
		Play.Tap("Buy Body");
		Play.Tap("Yes");
		// Body index 2 is not bought with 5 coins: Yes leaves both the coins and the lock
		// unchanged.
		Assert.Equal(5, data.totalCoins);
		Assert.False(data.HasUnLockedCharacterIndex(1, 2));

		data.totalCoins = 10;
		Engine.Touch(500, 50);
		Play.Frames(1);
		Engine.Release();
		// The swatch at (500, 50) asks 10 coins and does not tint the mask while the dialog is
		// open; No spends nothing and unlocks nothing.
		Assert.Equal("Color 10", GameObject.Find("Dialog Text").GetComponent<TextMesh>().text);
		Assert.Equal(Color.white, GameObject.Find("Mask").GetComponent<tk2dSprite>().color);
		Play.Tap("No");
		Assert.Equal(10, data.totalCoins);
		Assert.False(data.HasUnLockedColor(new Color(1f, 1f, 0f)));
	}

	[Fact]
	public void SaveTheCharacter() {
		SaveData data = Play.Start();
		Play.Tap("Play", 3);
		Play.Tap("Next Head");
		Play.Tap("Next Head");
		Play.Tap("Save");
		// Saving with a locked head shows the not-bought alert, and 40 frames after OK it is gone.
		Assert.NotNull(GameObject.Find("Not Bought Alert"));
		Play.Tap("Not Bought OK", 40);
		Assert.Null(GameObject.Find("Not Bought Alert"));
		Play.Tap("Prev Head");
		Engine.Touch(320, 288);
		Play.Frames(1);
		Engine.Release();
		Play.Tap("Save", 40);
		// Back on head 1 with the name cleared, Save shows the validation alert and stores no
		// character.
		Assert.NotNull(GameObject.Find("Validation Alert"));
		Assert.Null(data.character);

		Engine.Type("Bob the Cat");
		Play.Frames(1);
		Play.Tap("Save", 2);
		Assert.Equal("MainMenu", Play.Scene);
		// Two frames after Save with a name the game is back on MainMenu. Two Nexts and one Prev
		// leave head index 1, and the colour stays white since no swatch was touched.
		Assert.Equal("Bob the Cat", data.character.name);
		Assert.Equal(1, data.character.headIndex);
		Assert.Equal(Color.white, data.character.color);
		// The 96 px mask, shot at twice its size, is scaled to twice the next power of two.
		Texture2D picture = new Texture2D(1, 1);
		picture.LoadImage(File.ReadAllBytes(Manager.CHARACTER_PATH));
		// 96 doubled is 192, the next power of two is 256, and twice that is 512.
		Assert.Equal(512, picture.width);
		Play.Frames(40);
		Assert.Equal("Bob the Cat", GameObject.Find("Name").GetComponent<TextMesh>().text);
		// After 40 frames the main menu shows the saved name and uses the saved picture as the
		// player image texture.
		Assert.Equal(512, GameObject.Find("Player Image").GetComponent<PlayerImageController>().maskQuad.renderer.material.mainTexture.width);
	}

	[Fact]
	public void ShareTheCharacter() {
		Play.Start();
		Play.Tap("Play", 3);
		Engine.Touch(320, 288);
		Play.Frames(1);
		Engine.Release();
		// The double space and the exclamation mark test the slug: the upload is named
		// bob-cat.png, while the message keeps the name as typed.
		Engine.Type("Bob  Cat!");
		Play.Tap("Share", 2);
		// Share first shows the Facebook alert; Share Now logs in, posts the photo and shows the
		// success alert.
		Assert.NotNull(GameObject.Find("Facebook Alert"));
		Play.Tap("Share Cancel", 40);
		Assert.Null(GameObject.Find("Facebook Alert"));
		Play.Tap("Share", 2);
		Play.Tap("Share Now", 2);
		Assert.Contains("[Facebook] login", Play.Output);
		Assert.Matches(@"\[Facebook\] API POST me/photos image=bob-cat\.png \(\d+ bytes\) message=My character 'Bob  Cat!'", Play.Output);
		Assert.NotNull(GameObject.Find("Share Success Alert"));
		Play.Tap("Share Success OK", 40);
		Assert.Null(GameObject.Find("Share Success Alert"));
	}

	[Fact]
	public void ChooseALevel() {
		SaveData data = Play.Start();
		Play.WithCharacter();
		data.GetOrCreateLevelForNumber(1).time = 75.34f;
		Level second = data.GetOrCreateLevelForNumber(2);
		second.isNew = true;
		second.isLocked = true;
		Play.Tap("Play", 40);
		GameObject[] tiles = Engine.Live().Where(go => go.name == "Tile").ToArray();
		// One tile per level, three here; the first shows its number and its time as displayTime
		// formats it.
		Assert.Equal(3, tiles.Length);
		Assert.Equal("1", tiles[0].transform.Find("Level Number").GetComponent<TextMesh>().text);
		Assert.Equal("01:15:03", tiles[0].transform.Find("Time").GetComponent<TextMesh>().text);
		// Level 2 is locked, so its lock shows, and pressing its tile leaves the selector in place
		// 80 frames later.
		Assert.True(tiles[1].transform.Find("Lock").gameObject.activeSelf);
		tiles[1].GetComponent<tk2dButton>().Press();
		Play.Frames(80);
		Assert.Equal("LevelSelector", Play.Scene);

		second.isLocked = false;
		Play.Tap("Back");
		Play.Tap("Play", 40);
		// Unlocked but still new, level 2's tile shows the New badge.
		Assert.True(Engine.Live().Where(go => go.name == "Tile").ElementAt(1).transform.Find("New").gameObject.activeSelf);
		// Tapping the first tile keeps the selector for 50 frames and switches to Game within 12
		// more, on level 1, logging the choice.
		Play.Tap("Tile", 50);
		Assert.Equal("LevelSelector", Play.Scene);
		Play.Frames(12);
		Assert.Equal("Game", Play.Scene);
		Assert.Equal(1, Manager.Instance.currentLevelNumber);
		Assert.Contains("[Countly] Selected level 1", Play.Output);
	}

	[Fact]
	public void PlayALevel() {
		Play.Start();
		// Level 1 begins with the first touch and shows no tutorial or hand; after 60 frames one
		// point is scored, with its sound.
		Assert.True(Play.Level(1) != null && Manager.Instance.isBegan);
		Assert.Null(GameObject.Find("Tutorial"));
		Assert.Null(GameObject.Find("Hand"));
		Play.Frames(60);
		Assert.Equal(1, Manager.Instance.score);
		Assert.True(GameObject.Find("Point Sound").audio.isPlaying);

		Engine.Release();
		Play.Frames(2);
		// Lifting the finger pauses within two frames. For the next 30 frames the score clock and
		// the lines stay still, and a touch at (320, 144) resumes play.
		Assert.True(Manager.Instance.isPaused);
		Assert.NotNull(GameObject.Find("Release To Pause"));
		ScoreManager score = GameObject.Find("Score").GetComponent<ScoreManager>();
		float time = score.time;
		float y = GameObject.Find("Line 1").transform.position.y;
		Play.Frames(30);
		Assert.Equal(time, score.time);
		Assert.Equal(y, GameObject.Find("Line 1").transform.position.y);
		Engine.Touch(320, 144);
		Play.Frames(2);
		Assert.False(Manager.Instance.isPaused);
		Assert.Null(GameObject.Find("Release To Pause"));

		// Losing plays the game-over sound and shows both panels, without a finish.
		Play.Lose();
		Assert.True(GameObject.Find("Game Over Sound").audio.isPlaying);
		Assert.NotNull(GameObject.Find("Fuuuu"));
		Assert.NotNull(GameObject.Find("Game Over"));
		Assert.False(Manager.Instance.reachedFinish);
	}

	[Fact]
	public void HealthRunsOutWithTheAxis() {
		Play.Start();
		Play.Level(1);
		HealthBar health = GameObject.Find("Player").GetComponent<HealthBar>();
		Engine.Axis(80f);
		Play.Frames(1);
		// An axis of 80 leaves health full. At -40 the game is still running after two frames, and
		// after four health is 0 and the game is over.
		Assert.Equal(100f, health.health);
		Engine.Axis(-40f);
		Play.Frames(2);
		Assert.False(Manager.Instance.isGameOver);
		Play.Frames(2);
		Assert.Equal(0f, health.health);
		Assert.True(Manager.Instance.isGameOver);
	}

	[Fact]
	public void AJunctionFlipsTheNextLine() {
		Play.Start();
		Play.Level(2);
		Play.Frames(210);
		Assert.Equal("2", Manager.Instance.currentParsedLevelJSON["lines"][3]["type"].Value);
		LineController line = GameObject.Find("Line 3").GetComponent<LineController>();
		Assert.Equal(-2f, line.points[0].worldEndPoint.x, 3);
		Assert.False(Manager.Instance.isGameOver);
	}

	[Fact]
	public void FinishALevel() {
		SaveData data = Play.Start();
		Play.Level(1);
		Play.Frames(460);
		// Holding at (320, 144) for 460 frames finishes level 1 with 2 coins, a saved score of 3
		// and a time of 7 to 8 seconds, and unlocks level 2 as new.
		Assert.True(Manager.Instance.reachedFinish);
		Assert.Equal(2, Manager.Instance.coins);
		Level level = data.GetLevelForNumber(1);
		Assert.Equal(3, level.score);
		Assert.InRange(level.time, 7f, 8f);
		Assert.True(data.HasUnLockedLevel(2) && data.GetLevelForNumber(2).isNew);
		// The leaderboard submission line carries the time to two decimals.
		Assert.Matches(@"\[OpenKit\] score 99999[23]\d{3} to leaderboard 1 \(7\.\d\d\)", Play.Output);
		Play.Frames(300);
		Assert.NotNull(GameObject.Find("Success"));
		// 300 frames later the success panel shows the new record in the level's display format.
		Assert.Equal(level.displayTime, GameObject.Find("New Record Time").GetComponent<TextMesh>().text);
		Assert.NotNull(GameObject.Find("Game Over"));
	}

	[Fact]
	public void GameOverPanel() {
		SaveData data = Play.Start();
		Play.Level(1);
		Play.Lose();
		Play.Frames(40);
		GameObject next = GameObject.Find("Next");
		// Forty frames after losing, Next has slid to y = -0.5 and is half transparent.
		Assert.Equal(-0.5f, next.transform.localPosition.y, 3);
		Assert.Equal(0.5f, next.GetComponent<tk2dSprite>().color.a);
		Play.Tap("Next", 80);
		// Next after a loss stays on level 1 and shows a video ad, with no leaderboard.
		Assert.Equal(1, Manager.Instance.currentLevelNumber);
		Assert.Contains("[Heyzap] video ad", Play.Output);
		Assert.DoesNotContain("[OpenKit] leaderboard", Play.Output);
		Play.Tap("Share");
		Assert.Contains("[Facebook] feed \"Check out my Lined score!\": New hiscore! I just got 0 points in level 1!", Play.Output);

		Play.Tap("Try Again", 2);
		Engine.Touch(320, 144);
		// Try Again, a touch and 830 frames finish level 1: the leaderboard shows, the 2 coins are
		// added and Next is enabled, while the log still holds only one video ad line.
		Play.Frames(830);
		Assert.Equal(1, Play.Output.Split('\n').Count(l => l.StartsWith("[Heyzap] video")));
		Assert.Contains("[OpenKit] leaderboard 1 shown", Play.Output);
		Assert.Equal(2, data.totalCoins);
		Assert.True(GameObject.Find("Next").GetComponent<tk2dButton>().enabled);
		Play.Tap("Next", 70);
		// Next after the finish moves on to level 2; Back from a lost level returns to the
		// selector.
		Assert.Equal(2, Manager.Instance.currentLevelNumber);
		Play.Level(1);
		Play.Lose();
		Play.Tap("Back");
		Assert.Equal("LevelSelector", Play.Scene);

		// A finish of the last level unlocks no level past the files: Next stays dimmed and disabled.
		Play.Level(3);
		// Follow keeps the finger on the line under the player until level 3 is finished.
		Play.Follow(700);
		Assert.True(Manager.Instance.reachedFinish);
		Assert.Null(data.GetLevelForNumber(4));
		next = GameObject.Find("Next");
		Assert.Equal(0.5f, next.GetComponent<tk2dSprite>().color.a);
		Assert.False(next.GetComponent<tk2dButton>().enabled);
	}

	[Fact]
	public void TopBar() {
		SaveData data = Play.Start();
		Play.WithCharacter("Bartholomew Jr");
		data.totalCoins = 3;
		Play.Frames(40);
		TopBarController bar = TopBarController.sharedTopBar;
		// With a character the bar shows after 40 frames, and the coin text follows totalCoins
		// within 5 frames.
		Assert.Equal(TopBarControllerStatus.Shown, bar.status);
		Assert.Equal("3", GameObject.Find("Coins Text").GetComponent<TextMesh>().text);
		data.totalCoins = 5;
		Play.Frames(5);
		Assert.Equal("5", GameObject.Find("Coins Text").GetComponent<TextMesh>().text);
		Assert.Equal(0.046f, GameObject.Find("Name").transform.localScale.x, 4);

		Play.Tap("Mute");
		// Mute stores 1 under MuteSound, swaps the icons and silences the sunburst; the setting
		// survives Restart.
		Assert.Equal(1, PlayerPrefs.GetInt("MuteSound", 0));
		Assert.NotNull(GameObject.Find("Mute On"));
		Assert.Null(GameObject.Find("Mute Off"));
		Assert.Equal(0f, SunburstController.sharedSunburst.audio.volume);
		Play.Tap("Coins");
		Assert.Equal("Store", Play.Scene);
		Play.Tap("Character");
		Assert.Equal("CharacterSelector", Play.Scene);
		data = Play.Restart();
		Assert.True(Manager.Instance.soundMuted);

		// A lift long enough for the bar to show and hide again, then a quick one: the finish still
		// adds the level's coins, and the coin text counts up to them.
		Play.Level(1);
		Play.Frames(60);
		// Each lift is followed by a touch at (320, 144) and 40 frames of play.
		foreach (int lift in new[] { 40, 10 }) {
			Engine.Release();
			Play.Frames(lift);
			Engine.Touch(320, 144);
			Play.Frames(40);
		}
		Play.Frames(800);
		// Level 1's 2 coins reach both the save and the top bar text.
		Assert.Equal(2, data.totalCoins);
		Assert.Equal("2", GameObject.Find("Coins Text").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void MusicAndBursts() {
		Play.Start();
		SunburstController sunburst = SunburstController.sharedSunburst;
		Assert.True(sunburst.audio.isPlaying);
		Play.Frames(230);
		// After 230 frames the sunburst has counted 14 ticks and holds bursts.
		Assert.Equal(14, sunburst.ticks.Count);
		Assert.NotEmpty(sunburst.bursts);

		Manager.Instance.soundMuted = true;
		Play.Frames(230);
		// While muted, the bursts run out within 230 frames, and ManagedPlay does not start a
		// source.
		Assert.Empty(sunburst.bursts);
		AudioSource sound = GameObject.Find("Main").AddComponent<AudioSource>();
		sound.clip = sunburst.audio.clip;
		ExtensionMethods.Extensions.ManagedPlay(sound);
		Assert.False(sound.isPlaying);

		Manager.Instance.soundMuted = false;
		Play.WithCharacter();
		Manager.Instance.LoadLevel(1);
		Play.Frames(70);
		// Once level 1 has loaded, the menu music is stopped at full volume and the level's radio
		// plays the clip named Song.
		Assert.False(sunburst.audio.isPlaying);
		Assert.Equal(1f, sunburst.audio.volume);
		AudioSource radio = GameObject.Find("Radio").audio;
		Assert.True(radio.isPlaying);
		Assert.Equal("Song", radio.clip.name);
		// The level's radio stops hearing mute toggles once it is gone.
		Engine.Key(KeyCode.Escape);
		Play.Frames(1);
		Assert.Null(Manager.Instance.mutedSoundChange);
	}

	[Fact]
	public void ProgressSurvivesARestart() {
		SaveData data = Play.Start();
		Play.WithCharacter();
		data.GetOrCreateLevelForNumber(2).time = 9f;
		data.UnlockCharacterIndex(1, 3);
		data.UnlockColor(Color.red);
		data.totalCoins = 7;
		// The pause writes these values before Restart reads the folder back.
		Engine.Pause();

		data = Play.Restart();
		Assert.Equal("Bob", data.character.name);
		Assert.Equal(Color.red, data.character.color);
		Assert.Equal(9f, data.GetLevelForNumber(2).time);
		Assert.True(data.HasUnLockedCharacterIndex(1, 3) && data.HasUnLockedColor(Color.red));
		Assert.Equal(7, data.totalCoins);

		// A save from before the unlocked parts keeps its colours and coins.
		SerializationInfo info = new SerializationInfo(typeof(SaveData), new FormatterConverter());
		// No unlockedCharacterParts value is added, so the constructor must load without it.
		info.AddValue("levels", new Level[0]);
		info.AddValue("characters", new Character[0]);
		info.AddValue("unlockedColors", data.unlockedColors.ToArray());
		info.AddValue("totalCoins", 7);
		data = new SaveData(info, new StreamingContext());
		Assert.True(data.HasUnLockedColor(Color.red) && !data.HasUnLockedCharacterIndex(1, 3));
		Assert.Equal(7, data.totalCoins);
	}

	[Fact]
	public void AnalyticsEventsAndSwallowedFailures() {
		SaveData data = Play.Start();
		Manager.Instance.PostDefaultEvent("Tested");
		// PostDefaultEvent logs the event name, a count of 1 and the default segmentation of a
		// fresh save.
		Assert.Contains("[Countly] Tested x1 {Unlocked Levels=0, Logged in with Facebook=No, Logged in with OpenKit=No, Screen resolution=640x960, Has working internet=No, Display DPI=0}", Play.Output);
		data.levels = null;
		// With levels set to null the event fails inside the manager: nothing is logged and no
		// exception reaches the test.
		Manager.Instance.PostDefaultEvent("Broken");
		Assert.DoesNotContain("Broken", Play.Output);
	}
}
