// Stand-in for the Unity engine (not rebuilt): the built-in components and services the scripts use.
// Nothing is drawn; sizes are plain numbers that the host gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BigGustave;

namespace UnityEngine {
	// An orthographic camera; viewport (0..1) and screen pixels map onto the world rectangle it sees.
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main {
			get { return Engine.Live().Where(go => go.tag == "MainCamera").Select(go => go.camera).FirstOrDefault(c => c != null); }
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * halfWidth) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2f * halfWidth, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
	}

	// Bounds follow the object: size and center are in local units, scaled by the object (rotation is ignored).
	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
		public Vector3 size = Vector3.one, center;
		public Bounds bounds { get { return transform.BoundsOf(center, size); } }
	}

	// A trigger box; overlapping enabled boxes get the trigger messages.
	public class Collider2D : Component {
		public bool enabled = true;
		public Vector3 size = Vector3.one, center;
		public Bounds bounds { get { return transform.BoundsOf(center, size); } }
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
	}

	public class TextMesh : Component {
		public string text = string.Empty;
	}

	public class ParticleSystem : Component {
		public bool enableEmission;
		/// <summary>
		/// Always 0 here, so GetParticles reads none and SetParticles changes nothing; Unity
		/// reports the live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }

		public struct Particle {
			public float lifetime, startLifetime;
			public Color color;
		}
	}

	public class AudioClip : Object {
		public int samples = 44100 * 60, frequency = 44100;
	}

	// timeSamples advance each frame while playing, wrapping when looping.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		public int timeSamples;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; timeSamples = 0; }
		public void Stop() { isPlaying = false; timeSamples = 0; }

		internal void Advance() {
			if (!isPlaying) return;
			timeSamples += (int)(Time.deltaTime * clip.frequency);
			if (timeSamples < clip.samples) return;
			if (loop) timeSamples %= clip.samples; else Stop();
		}
	}

	public enum TextureFormat { ARGB32, RGB24 }
	public enum FilterMode { Point, Bilinear }

	public class Texture : Object {
		public int width, height;
		public FilterMode filterMode;
	}

	// Keeps real pixels, rows from the bottom up as in Unity; PNG through BigGustave.
	public class Texture2D : Texture {
		Color[] pixels;

		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public bool Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; return true; }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { colors.CopyTo(pixels, 0); }
		public void Apply() { }

		// Nothing is rendered, so the screen reads back as black.
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
				for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++) SetPixel(x, y, Color.black);
		}

		public byte[] EncodeToPNG() {
			PngBuilder png = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Color c = GetPixel(x, height - 1 - y);
					png.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, y);
				}
			return png.Save();
		}

		public bool LoadImage(byte[] data) {
			// Only PNG is read, and bad data throws; Unity also reads JPG and returns false on
			// data it cannot read.
			Png png = Png.Open(data);
			Resize(png.Width, png.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Pixel p = png.GetPixel(x, height - 1 - y);
					SetPixel(x, y, new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f));
				}
			return true;
		}

		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
	}

	[Serializable]
	public class GUIStyle {
		public int fontSize;
	}

	// Immediate-mode GUI: nothing is drawn; a text field takes what was typed since the last frame.
	public static class GUI {
		public static Color color;
		internal static string typed;

		public static void DrawTexture(Rect position, Texture image) { }

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) {
			text += typed;
			typed = null;
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
	}

	// GUI space has its origin at the top left.
	public class Event {
		public static Event current { get { return new Event(); } }
		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
	}

	public enum KeyCode { None, Escape }

	// One finger as mouse button 0; down, up and keys last one frame.
	public static class Input {
		internal static bool held, down, up;
		internal static KeyCode key;
		internal static float axis;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode k) { return key == k && k != KeyCode.None; }
		public static float GetAxisRaw(string axisName) { return axisName == "Horizontal" ? axis : 0f; }
	}

	public static class Time {
		public static float deltaTime = 1f / 60f, time;
		public static int frameCount;
	}

	public static class Screen {
		public static int width = 640, height = 960;
		public static float dpi;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		// The data folder comes from GAME_DATA_PATH, so runs and tests can start fresh.
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The stand-ins reach no network.
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Console.WriteLine("[app] quit"); Engine.quit = true; }
	}

	// Kept as key=value lines in a file under persistentDataPath.
	public static class PlayerPrefs {
		internal static Dictionary<string, string> values;
		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values() {
			if (values == null) values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			return values;
		}

		public static int GetInt(string key, int defaultValue) { string v; return Values().TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }

		public static void SetInt(string key, int value) {
			Values()[key] = value.ToString();
			// Each SetInt rewrites the file at once; Unity holds changes until PlayerPrefs.Save or
			// quit.
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	// Files under Resources/ beside the program, found by path without extension.
	public static class Resources {
		public static Object Load(string path, Type systemTypeInstance) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// The type argument is ignored: any match comes back as a TextAsset, where Unity
			// returns an asset of the type asked for, or null.
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public class WWWForm {
		public readonly List<string[]> fields = new List<string[]>();
		public readonly List<object[]> files = new List<object[]>();

		public void AddField(string fieldName, string value) { fields.Add(new[] { fieldName, value }); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files.Add(new object[] { fieldName, contents, fileName }); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
