// A plain stand-in for Unity's engine, not the engine: the player loop and scenes, what a frame's
// input was, time, the screen (written as text in place of a renderer) and the saved prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public static class Application {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		internal static bool building;
		private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static string nextLevel;
		public static string loadedLevelName { get; private set; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) {
			nextLevel = name;
		}

		/// <summary>The host registers the code that builds a scene, as the editor would hold it.</summary>
		public static void AddScene(string name, Action build) {
			scenes[name] = build;
		}

		internal static IEnumerable<GameObject> Active() {
			return objects.Where(g => g.activeInHierarchy);
		}

		/// <summary>One frame: pending Awake and Start, every Update, then what Destroy and LoadLevel asked for.</summary>
		public static void Frame() {
			Wake();
			foreach (MonoBehaviour script in Scripts().Where(s => s.started).ToList())
				if (script.gameObject.activeInHierarchy) Call(script, "Update");
			EndFrame();
		}

		/// <summary>The end of a frame alone; the host calls it to load its first scene.</summary>
		public static void EndFrame() {
			foreach (GameObject gone in destroyed) {
				gone.transform.parent = null;
				Remove(gone);
			}
			destroyed.Clear();
			Input.keys.Clear();
			Input.touches.Clear();
			Input.mouseUp = false;
			if (nextLevel != null) {
				objects.Clear();
				building = true;
				scenes[nextLevel]();
				building = false;
				loadedLevelName = nextLevel;
				nextLevel = null;
				Wake();
			}
		}

		private static IEnumerable<MonoBehaviour> Scripts() {
			return Active().SelectMany(g => g.components.OfType<MonoBehaviour>());
		}

		private static void Wake() {
			List<MonoBehaviour> pending = Scripts().Where(s => !s.started).ToList();
			foreach (MonoBehaviour script in pending.Where(s => !s.awoken)) {
				script.awoken = true;
				Call(script, "Awake");
			}
			foreach (MonoBehaviour script in pending) {
				script.started = true;
				Call(script, "Start");
			}
		}

		private static void Call(MonoBehaviour script, string message) {
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		private static void Remove(GameObject gone) {
			objects.Remove(gone);
			foreach (Transform child in gone.transform.children) Remove(child.gameObject);
		}

		/// <summary>The screen as text: the scene, the visible GUI textures in draw order, then the other active objects.</summary>
		public static string Show() {
			StringBuilder text = new StringBuilder(loadedLevelName + "\nGUI:\n");
			IEnumerable<GUITexture> shown = Active().Select(g => g.GetComponent<GUITexture>()).Where(t => t != null
				&& t.transform.position.x >= 0 && t.transform.position.x <= 1 && t.transform.position.y >= 0 && t.transform.position.y <= 1);
			foreach (GUITexture gui in shown.OrderBy(t => t.transform.position.z)) {
				Rect r = gui.screenRect;
				text.AppendLine("  " + gui.gameObject.name + " [" + F(r.x) + " " + F(r.y) + " " + F(r.width) + " " + F(r.height) + "] " + (gui.texture == null ? "-" : gui.texture.name));
			}
			text.AppendLine("objects:");
			foreach (GameObject root in Active().Where(g => g.transform.parent == null)) Tree(text, root, "  ");
			return text.ToString();
		}

		private static void Tree(StringBuilder text, GameObject g, string indent) {
			if (!g.activeInHierarchy || g.GetComponent<GUITexture>() != null) return;
			Vector3 p = g.transform.position;
			Animation animation = g.GetComponent<Animation>();
			text.AppendLine(indent + g.name + " (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")" + (animation == null ? "" : " " + animation.clip));
			foreach (Transform child in g.transform.children) Tree(text, child.gameObject, indent + "  ");
		}

		private static string F(float value) {
			// Rounded first, so a tiny negative shows as 0, not -0.
			return ((float)Math.Round(value, 2) + 0f).ToString("0.##", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>Nothing is loaded from disk, so there is nothing to free.</summary>
	public static class Resources {
		public static void UnloadUnusedAssets() { }
	}

	public static class Time {
		public static float deltaTime { get { return 1 / 60f; } }
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Screen {
		public static int width = 1268, height = 742;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum KeyCode { Space, A, D, Q, W }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets one frame's input; the frame clears it, but the mouse stays where it was moved.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseUp;
		public static List<KeyCode> keys = new List<KeyCode>();
		public static List<Touch> touches = new List<Touch>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		/// <summary>A typed key goes down and up in the same frame.</summary>
		public static bool GetKeyDown(KeyCode key) {
			return keys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			return keys.Contains(key);
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUp;
		}
	}

	/// <summary>Int values kept in a text file, one key=value a line, read at first use and written by Save.</summary>
	public static class PlayerPrefs {
		private static string file = "PlayerPrefs.txt";
		private static Dictionary<string, int> values;

		public static string path { get { return file; } set { file = value; values = null; } }

		private static Dictionary<string, int> Values() {
			if (values == null) {
				values = new Dictionary<string, int>();
				if (File.Exists(file))
					foreach (string[] pair in File.ReadAllLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2))
						values[pair[0]] = int.Parse(pair[1]);
			}
			return values;
		}

		public static int GetInt(string key) {
			return Values().TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			Values()[key] = value;
		}

		public static void Save() {
			File.WriteAllLines(file, Values().Select(p => p.Key + "=" + p.Value));
		}
	}
}
