// The start: plays Unity's part. Builds the scenes, starts at MainMenu and runs frames from the
// commands read on standard input, one a line (# starts a comment).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main() {
		Scenes.Register();
		Engine.Load("MainMenu");
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) {
			try { Run(line.Split('#')[0].Trim()); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		}
		// At the end, quit or not, the app goes to the background, as a phone does before it ends it.
		Engine.Pause();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0]) {
			case "frames": for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) Engine.Frame(); break;
			case "touch": Engine.Touch(F(w[1]), F(w[2])); break;
			case "move": Engine.Move(F(w[1]), F(w[2])); break;
			case "release": Engine.Release(); break;
			case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			case "axis": Engine.Axis(F(w[1])); break;
			case "type": Engine.Type(line.Substring(5)); break;
			case "pause": Engine.Pause(); break;
			case "screen": foreach (GameObject go in Engine.Live().Where(go => go.transform.parent == null)) Print(go, ""); break;
			case "tap":
				int n;
				string[] words = w.Skip(1).ToArray();
				if (words.Length > 1 && int.TryParse(words.Last(), out n)) words = words.Take(words.Length - 1).ToArray(); else n = 1;
				if (!Scenes.Tap(string.Join(" ", words), n)) Console.WriteLine("no button " + string.Join(" ", words));
				break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// Each active object with its world position, text and sprite colour.
	static void Print(GameObject go, string indent) {
		Vector3 p = go.transform.position;
		string line = indent + go.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y);
		TextMesh text = go.GetComponent<TextMesh>();
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();
		if (text != null) line += " \"" + text.text + "\"";
		if (sprite != null) line += " " + sprite.color;
		if (go.transform.localScale != Vector3.one) line += string.Format(CultureInfo.InvariantCulture, " scale ({0:0.###}, {1:0.###})", go.transform.localScale.x, go.transform.localScale.y);
		Console.WriteLine(line);
		foreach (Transform t in go.transform) if (t.gameObject.activeSelf) Print(t.gameObject, indent + "  ");
	}
}
