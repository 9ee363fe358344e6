// Stand-in for the Unity engine: static services (Time, Input, PlayerPrefs, Application, Screen, Debug,
// Handheld, GUI, Resources, SortingLayer, LayerMask, SceneManager) and their enums.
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
		public static float unscaledDeltaTime { get { return Engine.unscaledDeltaTime; } }
		public static float smoothDeltaTime { get { return Engine.deltaTime; } }
		public static float time { get { return (float)Engine.time; } }
		public static float unscaledTime { get { return (float)Engine.unscaledTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.sceneLoadTime); } }
		public static int frameCount { get { return Engine.frame; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return (float)Engine.time; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	// Set by the host (Host.Press/Move/Release/PressKey). Touches are not simulated: the mouse functions
	// carry the pointer, as Unity's simulateMouseWithTouches does on a device.
	public static class Input
	{
		internal static Vector3 s_Mouse;
		internal static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
		internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>(), s_KeysHeld = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_Mouse; } }
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		public static bool mousePresent { get { return true; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_Held[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_Down[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_Up[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key) || (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 && s_Down[key - KeyCode.Mouse0]); }
		public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key) || (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 && s_Held[key - KeyCode.Mouse0]); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key) || (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 && s_Up[key - KeyCode.Mouse0]); }
		public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
		public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
		public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }
		static bool TryKey(string name, out KeyCode k)
		{
			if (name == "escape") { k = KeyCode.Escape; return true; }
			return Enum.TryParse(name, true, out k);
		}
		public static bool GetButtonDown(string name) { return name == "Cancel" ? GetKeyDown(KeyCode.Escape) : (name == "Fire1" && GetMouseButtonDown(0)); }
		public static bool GetButton(string name) { return name == "Cancel" ? GetKey(KeyCode.Escape) : (name == "Fire1" && GetMouseButton(0)); }
		public static bool GetButtonUp(string name) { return name == "Fire1" && GetMouseButtonUp(0); }
		public static float GetAxis(string name) { return 0f; }
		public static float GetAxisRaw(string name) { return 0f; }
		public static bool anyKey { get { return s_KeysHeld.Count > 0 || s_Held[0] || s_Held[1] || s_Held[2]; } }
		public static bool anyKeyDown { get { return s_KeysDown.Count > 0 || s_Down[0] || s_Down[1] || s_Down[2]; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool touchSupported { get { return false; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) { s_Down[i] = false; s_Up[i] = false; }
			foreach (var k in s_KeysDown) s_KeysHeld.Remove(k);
			s_KeysDown.Clear();
			s_KeysUp.Clear();
		}
		internal static void ResetAll()
		{
			s_Mouse = Vector3.zero;
			for (int i = 0; i < 3; i++) { s_Held[i] = false; s_Down[i] = false; s_Up[i] = false; }
			s_KeysDown.Clear(); s_KeysHeld.Clear(); s_KeysUp.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
	}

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
		static void Set(string key, object v) { Ensure(); s_Data[key] = v; Write(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { Ensure(); object v; return s_Data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { Ensure(); object v; return s_Data.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { Ensure(); object v; return s_Data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { Ensure(); return s_Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Ensure(); s_Data.Remove(key); Write(); }
		public static void DeleteAll() { Ensure(); s_Data.Clear(); Write(); }
		public static void Save() { Ensure(); Write(); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
	}
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
		Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
		Hungarian = 18, Hugarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24,
		Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31,
		Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
		ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-data");
		public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "unity-standin-cache"); } }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool runInBackground { get; set; }
		public static string version { get; set; } = "1.0";
		public static string identifier { get; set; } = "com.example.app";
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static void Quit() { Quit(0); }
		public static void Quit(int exitCode)
		{
			Host.Out.WriteLine("quit");
			Host.QuitRequested = true;
		}
		public static void OpenURL(string url) { Host.Out.WriteLine("open url: " + url); }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 420f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	// Debug output goes to Host.Out; errors and exceptions are also kept in Host.Errors.
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Host.Out.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Host.Out.WriteLine("warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message)
		{
			string s = Text(message);
			Host.Errors.Add(s);
			Host.Out.WriteLine("error: " + s);
		}
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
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
		public static void LogException(Exception e, Object context) { LogException(e); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Host.Out.WriteLine("movie: " + path);
			return true;
		}
		public static void Vibrate() { Host.Out.WriteLine("vibrate"); }
	}

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
	// Nothing is drawn.
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static int depth { get; set; }
		public static bool enabled { get; set; } = true;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static void Box(Rect position, string text) { }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			if (path != null && Engine.resources.TryGetValue(path, out o) && !Object.IsNull(o)) return o;
			return null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			if (o == null) return null;
			if (systemTypeInstance.IsInstanceOfType(o)) return o;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var l = new List<T>();
			string prefix = string.IsNullOrEmpty(path) ? "" : path.TrimEnd('/') + "/";
			foreach (var kv in Engine.resources)
				if ((prefix == "" || kv.Key.StartsWith(prefix) || kv.Key == path) && kv.Value is T t && !Object.IsNull(kv.Value)) l.Add(t);
			return l.ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object assetToUnload) { }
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
		public static string IDToName(int id)
		{
			foreach (var kv in s_Ids) if (kv.Value == id) return kv.Key;
			return "";
		}
		public static int GetLayerValueFromName(string name) { return NameToID(name); }
	}

	public struct LayerMask
	{
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string name) { return Array.IndexOf(s_Names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : ""; }
		public static int GetMask(params string[] names)
		{
			int m = 0;
			foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal string m_Name;
		public string name { get { return m_Name; } }
		public string path { get { return "Assets/Scenes/" + m_Name + ".unity"; } }
		public int buildIndex { get { return Engine.sceneOrder.IndexOf(m_Name); } }
		public bool isLoaded { get { return m_Name != null && m_Name == Engine.activeScene; } }
		public bool IsValid() { return !string.IsNullOrEmpty(m_Name); }
		public int rootCount { get { return isLoaded ? Engine.Roots(false).Count : 0; } }
		public GameObject[] GetRootGameObjects() { return isLoaded ? Engine.Roots(false).ToArray() : new GameObject[0]; }
		public static bool operator ==(Scene a, Scene b) { return a.m_Name == b.m_Name; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Name != b.m_Name; }
		public override bool Equals(object o) { return o is Scene s && s.m_Name == m_Name; }
		public override int GetHashCode() { return m_Name == null ? 0 : m_Name.GetHashCode(); }
	}

	// LoadScene happens at the end of the frame (or at once outside a frame when called by the host).
	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static int sceneCount { get { return 1; } }
		public static int sceneCountInBuildSettings { get { return Engine.sceneOrder.Count; } }
		public static Scene GetActiveScene() { return new Scene { m_Name = Engine.activeScene }; }
		public static Scene GetSceneByName(string name) { return new Scene { m_Name = name == Engine.activeScene ? name : null }; }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Additive) Debug.LogWarning("additive scene loads are loaded as single scenes by the stand-in");
			Engine.pendingScene = sceneName;
		}
		public static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.sceneOrder.Count) { Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex); return; }
			LoadScene(Engine.sceneOrder[sceneBuildIndex]);
		}
		public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { LoadScene(sceneName, mode); return new AsyncOperation(); }
		internal static void RaiseLoaded()
		{
			var h = sceneLoaded;
			if (h == null) return;
			try { h(GetActiveScene(), LoadSceneMode.Single); }
			catch (Exception e) { Engine.Report(e); }
		}
	}
}
