// Stand-in for the Unity engine: static services (Time, Input, PlayerPrefs, Application, Screen, Debug,
// Handheld, GUI, Resources, SortingLayer, SceneManager) and their enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float time { get { return (float)Engine.time; } }
		/// <summary>
		/// Here it is the same engine clock as time, whereas in Unity it is real elapsed time,
		/// which keeps running when time is scaled or paused.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
	}

	// Set by the host (Host.Press/Move/Release/PressKey). Touches are not simulated: the mouse functions
	// carry the pointer (button 0), as Unity's simulateMouseWithTouches does on a device.
	public static class Input
	{
		internal static Vector3 s_Mouse;
		internal static bool s_Held, s_Down;
		internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// Only button 0 ever reports a press in this stub; Unity also reports buttons 1 and 2
		/// (right and middle).
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

		internal static void EndFrame()
		{
			s_Down = false;
			s_KeysDown.Clear();
		}
		internal static void ResetAll()
		{
			s_Mouse = Vector3.zero;
			s_Held = false; s_Down = false;
			s_KeysDown.Clear();
		}
	}

	public enum KeyCode { Escape = 27, Home = 278 }

	// Ints, floats and strings kept in <persistentDataPath>/PlayerPrefs.txt, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Data = new Dictionary<string, object>();
		static string s_LoadedFrom;
		const string FileName = "PlayerPrefs.txt";

		static void Ensure()
		{
			if (s_LoadedFrom != Application.persistentDataPath) Reload();
		}
		internal static void Reload()
		{
			s_LoadedFrom = Application.persistentDataPath;
			s_Data = new Dictionary<string, object>();
			string path = Path.Combine(s_LoadedFrom, FileName);
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				switch (p[0])
				{
					case "i": int i; if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Data[key] = i; break;
					case "f": float f; if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) s_Data[key] = f; break;
					case "s": s_Data[key] = val; break;
				}
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
		static void Write()
		{
			Directory.CreateDirectory(s_LoadedFrom);
			var sb = new StringBuilder();
			foreach (var kv in s_Data)
			{
				string type, val;
				if (kv.Value is int i) { type = "i"; val = i.ToString(CultureInfo.InvariantCulture); }
				else if (kv.Value is float f) { type = "f"; val = f.ToString("R", CultureInfo.InvariantCulture); }
				else { type = "s"; val = (string)kv.Value; }
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			File.WriteAllText(Path.Combine(s_LoadedFrom, FileName), sb.ToString(), new UTF8Encoding(false));
		}
		/// <summary>
		/// Every set rewrites the whole file at once here, while Unity keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object v) { Ensure(); s_Data[key] = v; Write(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { Ensure(); object v; return s_Data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue) { Ensure(); object v; return s_Data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static void Save() { Ensure(); Write(); }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }
	public enum SystemLanguage { English = 10, Japanese = 22 }

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-data");
		public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit()
		{
			Host.Out.WriteLine("quit");
			Host.QuitRequested = true;
		}
		/// <summary>
		/// Opens nothing and only prints the address, unlike Unity, which hands it to the system.
		/// </summary>
		public static void OpenURL(string url) { Host.Out.WriteLine("open url: " + url); }
	}
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	// Debug output goes to Host.Out; errors and exceptions are also kept in Host.Errors.
	public static class Debug
	{
		public static void Log(object message) { Host.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Host.Out.WriteLine("warning: " + Text(message)); }
		public static void LogError(object message)
		{
			Host.Errors.Add(Text(message));
			Host.Out.WriteLine("error: " + Text(message));
		}
		public static void LogException(Exception e)
		{
			if (e == null) return;
			Host.Errors.Add(e.ToString());
			string at = "";
			if (e.StackTrace != null)
			{
				foreach (var l in e.StackTrace.Split('\n')) { at = " " + l.Trim(); break; }
			}
			Host.Out.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + at);
		}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
	}

	public enum FullScreenMovieControlMode { CancelOnInput = 2 }
	public enum FullScreenMovieScalingMode { AspectFit = 1 }
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			// No movie is played and true comes back at once, unlike Unity, which plays the file
			// full screen.
			Host.Out.WriteLine("movie: " + path);
			return true;
		}
	}
	// Nothing is drawn.
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			if (path != null && Engine.resources.TryGetValue(path, out o) && !Object.IsNull(o)) return o;
			return null;
		}
		/// <summary>
		/// Unloads nothing, unlike Unity, which frees assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class SortingLayer
	{
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int> { { "Default", 0 } };
		public static int NameToID(string name)
		{
			int id;
			if (name == null) return 0;
			if (!s_Ids.TryGetValue(name, out id)) { id = s_Ids.Count; s_Ids[name] = id; }
			return id;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// The loaded scene (one at a time): its root objects, the kept (DontDestroyOnLoad) ones excepted.
	public struct Scene
	{
		public GameObject[] GetRootGameObjects() { return Engine.Roots(false).ToArray(); }
	}

	// LoadScene happens at the end of the frame.
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
	}
}
