// Stand-in for Unity's runtime services (Time, Input, Camera, Screen, Application, PlayerPrefs, Resources, Debug, GUI, layers, scenes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			time += dt * timeScale;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	public enum KeyCode { None, Escape, Menu, M }

	/// What the host's commands set for the frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool button, buttonDown;
		public static Vector3 mousePosition;

		public static void PressKey(KeyCode key) { down.Add(key); }
		/// The screen held at x,y (pixels of the 320x480 screen); the first frame of a touch is its down.
		public static void Touch(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			if (!button) buttonDown = true;
			button = true;
		}
		public static void Release() { button = false; buttonDown = false; }

		internal static void EndFrame()
		{
			down.Clear();
			buttonDown = false;
		}

		internal static void Clear()
		{
			down.Clear();
			button = buttonDown = false;
			mousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int i) { return i == 0 && button; }
		public static bool GetMouseButtonDown(int i) { return i == 0 && buttonDown; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 2.4f;

		public static Camera main
		{
			get
			{
				// Any active camera is returned whatever its tag, and when there is none a camera
				// is made at z -10. Unity looks only for the camera tagged MainCamera and gives
				// null when there is none.
				foreach (GameObject go in Engine.objects)
				{
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.components)
					{
						if (c is Camera cam) return cam;
					}
				}
				GameObject made = new GameObject("Main Camera");
				made.transform.position = new Vector3(0, 0, -10);
				return made.AddComponent<Camera>();
			}
		}

		/// Maps the 320x480 screen onto the camera's view.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize * 2f;
			float w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, p.z);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width = 320;
		public static int height = 480;
		public static int sleepTimeout;
		public static void SetResolution(int w, int h, bool fullscreen, int rate)
		{
			width = w;
			height = h;
		}
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// This is always Android here, whatever machine runs it; Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }

		/// The folder named by GAME_DATA_DIR, else data/ in the working directory.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = "data";
				dir = Path.GetFullPath(dir);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		internal static void Reset() { internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

		public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.QuitRequested = true;
		}

		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

		/// Writes a blank PNG at that path under persistentDataPath.
		public static void CaptureScreenshot(string path)
		{
			// A fixed image is written rather than the rendered screen, unlike Unity, which
			// captures the frame.
			string full = Path.Combine(persistentDataPath, path);
			Directory.CreateDirectory(Path.GetDirectoryName(full));
			File.WriteAllBytes(full, BlankPng);
		}
	}

	/// Kept in a file in persistentDataPath, written by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				}
				return values;
			}
		}

		internal static void Reset() { values = null; }

		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Resources
	{
		/// A registered prefab or asset; else a blank placeholder of the asked type.
		public static T Load<T>(string path) where T : Object
		{
			if (Engine.assets.TryGetValue(path, out Object o) && o is T t) return t;
			// A path that is not registered gives a new prefab or a blank placeholder here, where
			// Unity's Resources.Load gives null.
			if (typeof(T) == typeof(GameObject)) return (T)(Object)Engine.NewPrefab(path);
			T blank = (T)Activator.CreateInstance(typeof(T), true);
			blank.name = path;
			return blank;
		}

		/// Untyped loads in the scripts are sounds: a placeholder sound is 0 s long.
		public static Object Load(string path)
		{
			return Engine.assets.TryGetValue(path, out Object o) ? o : new AudioClip { name = path };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
	}

	/// Keeps what OnGUI drew last, so the host can show it.
	public static class GUI
	{
		public static readonly List<string> Drawn = new List<string>();
		static int frame = -1;

		static void Draw(string text)
		{
			if (frame != Time.frameCount) { Drawn.Clear(); frame = Time.frameCount; }
			Drawn.Add(text);
		}

		public static void Box(Rect r, string text) { Draw(text); }
		public static void Label(Rect r, string text) { Draw(text); }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };

		public static int NameToLayer(string name)
		{
			int i = names.IndexOf(name);
			// An unknown name is added as a new layer here, unlike Unity, which returns -1 for a
			// layer that is not defined.
			if (i < 0) { names.Add(name); i = names.Count - 1; }
			return i;
		}

		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// The old scene's objects go at the end of the frame and the registered scene is made.
		public static void LoadScene(string name) { Engine.RequestScene(name); }
	}
}
