using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, from no saved data, and plays it frame by frame.
static class Play {
	static readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	static StringWriter output;

	static Play() {
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		Scenes.Register();
	}

	public static SaveData Start() {
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		FB.IsLoggedIn = false;
		OpenKit.OKUser.LogOut();
		return Restart();
	}

	// The app starts again on what it saved.
	public static SaveData Restart() {
		Engine.Reset();
		Console.SetOut(output = new StringWriter());
		Engine.Load("MainMenu");
		Frames(2);
		return Manager.Instance.data;
	}

	public static string Output { get { return output.ToString(); } }
	public static string Scene { get { return Engine.loadedLevelName; } }

	public static void Frames(int n) {
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	public static void Tap(string name, int frames = 1) {
		Assert.True(Scenes.Tap(name), "no button " + name);
		Frames(frames);
	}

	public static Character WithCharacter(string name = "Bob") {
		Character c = Manager.Instance.data.getOrCreateCharacter();
		c.name = name;
		c.color = Color.red;
		return c;
	}

	// A level loaded through the fade, the finger down on the line.
	public static PlayerController Level(int number) {
		WithCharacter();
		Manager.Instance.data.GetOrCreateLevelForNumber(number).isLocked = false;
		Manager.Instance.LoadLevel(number);
		Frames(62);
		Assert.Equal("Game", Scene);
		Engine.Touch(320, 144);
		Frames(1);
		return GameObject.Find("Player").GetComponent<PlayerController>();
	}

	// The finger follows the line under the player for n frames.
	public static void Follow(int n) {
		Transform player = GameObject.Find("Player").transform;
		LevelLineRenderer lines = GameObject.Find("Lines").GetComponent<LevelLineRenderer>();
		for (int i = 0; i < n; i++) {
			Vector3 p = player.position;
			foreach (GameObject line in lines.lines) {
				Vector3 a = line.transform.position, b = line.GetComponent<LineController>().points[0].worldEndPoint;
				if (a.y <= p.y && p.y <= b.y) p.x = a.x + (p.y - a.y) / (b.y - a.y) * (b.x - a.x);
			}
			Engine.Move(Camera.main.WorldToScreenPoint(p).x, 144);
			Frames(1);
		}
	}

	// The finger leaves the line to the right and the player loses.
	public static void Lose() {
		Engine.Move(600, 144);
		Frames(20);
		Assert.True(Manager.Instance.isGameOver);
	}
}
