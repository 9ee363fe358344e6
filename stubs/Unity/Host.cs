// Stand-in for the Unity engine: the host's controls (what the Unity player would do around the scripts).
//
// Host API (static class UnityEngine.Host):
//   Reset(dataPath)          fresh engine: objects, scenes, prefabs, resources, input and time dropped;
//                            Application.persistentDataPath = dataPath (created), PlayerPrefs reloaded from it,
//                            streamingAssetsPath = <AppContext.BaseDirectory>/StreamingAssets, Screen 1080x1920,
//                            platform Android, systemLanguage Japanese, Random seed 0, QuitRequested false,
//                            Errors cleared.
//   RegisterScene(name, build)  SceneManager.LoadScene(name) runs build at the end of the frame; objects made
//                            while build runs get Awake after it returns. LoadScene(name) loads now.
//   MakePrefab(resourcePath, build)  objects made in build are assets (no Awake/Start/Update, not in the scene);
//                            Resources.Load(resourcePath) returns the root when resourcePath != null.
//   RegisterResource(path, asset)  Material, AudioClip... for Resources.Load.
//   Step(dt = 1/60)          one frame: Start, Update, coroutines, grid layout, OnGUI, destroys, pending scene load.
//   Run(seconds)             Step at 60 fps for that long.
//   Press/Move/Release(screen)  a finger: Input mouse state + the EventSystem (UI raycast, pointer down, drag,
//                            up and click handlers). Pointer(target, kind, screen): the handler of that kind on
//                            every active enabled component of target. Click(target): Down, Up, Click at its centre.
//   PressKey(k)              Input.GetKeyDown(k) true during the next Step.
//   Find(nameOrPath)         a scene object by name or "a/b" path, inactive ones included.
//   Tree(root = null)        one line per object (indented): name, [on]/[off], pos (world), scale (local), rot (z),
//                            size (RectTransform), image sprite + color, text, slider value, sprite, line points,
//                            renderer texture, camera size.
//   Out                      where Debug.Log, "sound: <clip>", "movie: <path>", "open url: <url>", "quit" and the
//                            service stand-ins print (default Console.Out). Exceptions in scripts are printed as
//                            "exception: ..." and the frame goes on.
//   SetupCanvas(c, canvasWidth)  overlay canvas: position (W/2, H/2), scale W/canvasWidth, sizeDelta
//                            (canvasWidth, H/scale); UI world space == screen pixels.
//   QuitRequested (set by Application.Quit), ActiveScene (the loaded scene's name), Errors (Debug.LogError
//                            messages and script exceptions), ScreenPoint(target) (its centre on screen).
// UI raycast: the topmost (last in hierarchy order) active object under an enabled Canvas with an enabled
// Graphic whose raycastTarget is true and whose rect holds the point.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public enum PointerKind { Down, Drag, Up, Click }

	public static class Host
	{
		public static TextWriter Out { get; set; } = Console.Out;
		public static bool QuitRequested { get; set; }
		public static string ActiveScene { get { return Engine.activeScene; } }
		public static readonly List<string> Errors = new List<string>();

		static GameObject s_Pressed, s_Dragged;   // while a Press is held: the pointer down and drag receivers
		static bool s_Down;

		public static void Reset(string dataPath)
		{
			Engine.ResetAll();
			Input.ResetAll();
			s_Down = false; s_Pressed = null; s_Dragged = null;
			QuitRequested = false;
			Errors.Clear();
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			Application.platform = RuntimePlatform.Android;
			Application.systemLanguage = SystemLanguage.Japanese;
			Screen.width = 1080;
			Screen.height = 1920;
			GUI.color = Color.white;
			PlayerPrefs.Reload();
			Random.InitState(0);
		}

		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
		public static void LoadScene(string name)
		{
			Engine.pendingScene = null;
			Engine.LoadSceneNow(name);
		}
		public static GameObject MakePrefab(string resourcePath, Func<GameObject> build)
		{
			GameObject root = null;
			Engine.RunBuilder(() => root = build(), true);
			if (resourcePath != null && root != null) Engine.resources[resourcePath] = root;
			return root;
		}
		public static void RegisterResource(string path, Object asset) { Engine.resources[path] = asset; }

		public static void Step(float dt = 1f / 60f) { Engine.Step(dt); }
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * 60.0 - 1e-3);
			for (int i = 0; i < n; i++) Engine.Step(1f / 60f);
		}
		public static void PressKey(KeyCode k) { Input.s_KeysDown.Add(k); }

		// ---------------- pointer ----------------
		static bool Live(Component c) { return !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled); }
		// Calls the T handler of every active enabled component of go.
		static void Send<T>(GameObject go, Vector2 screen, Action<T, PointerEventData> call) where T : class
		{
			if (Object.IsNull(go)) return;
			var e = new PointerEventData { position = screen };
			foreach (var c in go.m_Components.ToArray())
			{
				if (!(c is T h) || !Live(c)) continue;
				try { call(h, e); }
				catch (Exception ex) { Engine.Report(ex); }
			}
		}
		// The first object from go up its parents that has a T handler.
		static GameObject Handler<T>(GameObject go) where T : class
		{
			for (var t = Object.IsNull(go) ? null : go.transform; !ReferenceEquals(t, null); t = t.m_Parent)
				foreach (var c in t.gameObject.m_Components) if (c is T && Live(c)) return t.gameObject;
			return null;
		}
		static void Down(IPointerDownHandler h, PointerEventData e) { h.OnPointerDown(e); }
		static void Drag(IDragHandler h, PointerEventData e) { h.OnDrag(e); }
		static void Up(IPointerUpHandler h, PointerEventData e) { h.OnPointerUp(e); }
		static void Clicked(IPointerClickHandler h, PointerEventData e) { h.OnPointerClick(e); }

		public static void Press(Vector2 screen)
		{
			if (s_Down) Release(screen);
			Input.s_Mouse = screen;
			Input.s_Held = true;
			Input.s_Down = true;
			s_Down = true;
			var hit = RaycastUI(screen);
			s_Pressed = Handler<IPointerDownHandler>(hit);
			Send<IPointerDownHandler>(s_Pressed, screen, Down);
			if (s_Pressed == null) s_Pressed = Handler<IPointerClickHandler>(hit);
			s_Dragged = Handler<IDragHandler>(hit);
		}
		public static void Move(Vector2 screen)
		{
			Input.s_Mouse = screen;
			if (s_Down) Send<IDragHandler>(s_Dragged, screen, Drag);
		}
		public static void Release(Vector2 screen)
		{
			Input.s_Mouse = screen;
			Input.s_Held = false;
			if (!s_Down) return;
			s_Down = false;
			if (s_Pressed == null) return;
			Send<IPointerUpHandler>(s_Pressed, screen, Up);
			if (Handler<IPointerClickHandler>(RaycastUI(screen)) == s_Pressed) Send<IPointerClickHandler>(s_Pressed, screen, Clicked);
		}
		public static void Pointer(GameObject target, PointerKind kind, Vector2 screen)
		{
			Input.s_Mouse = screen;
			switch (kind)
			{
				case PointerKind.Down: Send<IPointerDownHandler>(target, screen, Down); break;
				case PointerKind.Drag: Send<IDragHandler>(target, screen, Drag); break;
				case PointerKind.Up: Send<IPointerUpHandler>(target, screen, Up); break;
				case PointerKind.Click: Send<IPointerClickHandler>(target, screen, Clicked); break;
			}
		}
		public static void Click(GameObject target)
		{
			Vector2 p = ScreenPoint(target);
			Pointer(target, PointerKind.Down, p);
			Pointer(target, PointerKind.Up, p);
			Pointer(target, PointerKind.Click, p);
		}
		public static Vector2 ScreenPoint(GameObject target)
		{
			if (Object.IsNull(target)) return Vector2.zero;
			var rt = target.transform as RectTransform;
			if (rt != null) return rt.TransformPoint(rt.rect.center);
			var cam = Camera.main;
			return cam != null ? (Vector2)cam.WorldToScreenPoint(target.transform.position) : (Vector2)target.transform.position;
		}

		// Topmost UI graphic under the point (see the header).
		internal static GameObject RaycastUI(Vector2 screen)
		{
			GameObject best = null;
			foreach (var root in Engine.objects.ToArray())
				if (!root.m_Destroyed && ReferenceEquals(root.transform.m_Parent, null) && root.activeInHierarchy) Walk(root.transform, false, screen, ref best);
			return best;
		}
		static void Walk(Transform t, bool underCanvas, Vector2 screen, ref GameObject best)
		{
			var go = t.gameObject;
			if (go.m_Destroyed || !go.m_ActiveSelf) return;
			foreach (var c in go.m_Components)
			{
				if (!(c is Canvas cv) || cv.m_Destroyed) continue;
				if (!cv.m_Enabled) return;
				underCanvas = true;
			}
			var rt = t as RectTransform;
			if (underCanvas && rt != null)
			{
				foreach (var c in go.m_Components)
				{
					var g = c as Graphic;
					if (g == null || g.m_Destroyed || !g.m_Enabled || !g.m_RaycastTarget) continue;
					Vector3 l = rt.InverseTransformPoint(new Vector3(screen.x, screen.y, rt.position.z));
					if (rt.rect.Contains(new Vector2(l.x, l.y))) best = go;
					break;
				}
			}
			foreach (var ch in t.m_Children.ToArray()) Walk(ch, underCanvas, screen, ref best);
		}

		// ---------------- queries ----------------
		public static GameObject Find(string nameOrPath) { return Engine.FindGameObject(nameOrPath, true); }

		public static void SetupCanvas(Canvas c, float canvasWidth)
		{
			var rt = c.gameObject.transform as RectTransform ?? c.gameObject.UpgradeToRect();
			float scale = Screen.width / canvasWidth;
			rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			rt.localScale = new Vector3(scale, scale, scale);
			rt.sizeDelta = new Vector2(canvasWidth, Screen.height / scale);
			rt.pivot = new Vector2(0.5f, 0.5f);
		}

		public static string Tree(GameObject root = null)
		{
			var sb = new StringBuilder();
			if (!Object.IsNull(root)) TreeLine(sb, root.transform, 0);
			else foreach (var r in Engine.Roots(true)) TreeLine(sb, r.transform, 0);
			return sb.ToString();
		}
		static string V(Vector3 v) { return "(" + Mathf.F(v.x) + ", " + Mathf.F(v.y) + ", " + Mathf.F(v.z) + ")"; }
		static string C(Color c) { return "(" + Mathf.F(c.r) + ", " + Mathf.F(c.g) + ", " + Mathf.F(c.b) + ", " + Mathf.F(c.a) + ")"; }
		static string SpriteName(Sprite s)
		{
			if (s == null) return "none";
			if (!string.IsNullOrEmpty(s.name)) return s.name;
			if (s.texture != null && !string.IsNullOrEmpty(s.texture.name)) return s.texture.name;
			return "unnamed";
		}
		static string TexName(Texture t) { return t == null ? "none" : (string.IsNullOrEmpty(t.name) ? "unnamed" : t.name); }
		static void TreeLine(StringBuilder sb, Transform t, int depth)
		{
			var go = t.gameObject;
			sb.Append(' ', depth * 2).Append(go.name).Append(go.m_ActiveSelf ? " [on]" : " [off]");
			sb.Append(" pos=").Append(V(t.position)).Append(" scale=").Append(V(t.localScale));
			float rz = t.eulerAngles.z;
			if (Math.Abs(rz) > 0.005f && Math.Abs(rz - 360f) > 0.005f) sb.Append(" rot=").Append(Mathf.F(rz));
			if (t is RectTransform rt) sb.Append(" size=(").Append(Mathf.F(rt.m_SizeDelta.x)).Append(", ").Append(Mathf.F(rt.m_SizeDelta.y)).Append(")");
			foreach (var c in go.m_Components)
			{
				if (c.m_Destroyed) continue;
				string off = (c is Behaviour b && !b.m_Enabled) || (c is Renderer r0 && !r0.m_Enabled) ? "(off)" : "";
				if (c is Image img) sb.Append(" image").Append(off).Append('=').Append(SpriteName(img.m_Sprite)).Append(" color=").Append(C(img.m_Color));
				else if (c is Text txt) sb.Append(" text").Append(off).Append("=\"").Append(txt.m_Text.Replace("\n", "\\n")).Append('"');
				else if (c is Slider sl) sb.Append(" slider").Append(off).Append('=').Append(Mathf.F(sl.m_Value));
				else if (c is SpriteRenderer sr) sb.Append(" sprite").Append(off).Append('=').Append(SpriteName(sr.sprite));
				else if (c is LineRenderer lr) sb.Append(" line").Append(off).Append('=').Append(lr.m_Positions.Count);
				else if (c is Renderer rd) sb.Append(" texture").Append(off).Append('=').Append(rd.m_Material == null ? "no material" : TexName(rd.m_Material.mainTexture));
				else if (c is Camera cam) sb.Append(" camera").Append(off).Append(" size=").Append(Mathf.F(cam.orthographicSize));
			}
			sb.Append('\n');
			foreach (var ch in t.m_Children) if (!ch.m_Destroyed) TreeLine(sb, ch, depth + 1);
		}
	}
}
