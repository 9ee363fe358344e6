// Stand-in for the Unity engine: the host's controls (what the Unity player would do around the scripts).
//
// Host API (static class UnityEngine.Host):
//   void Reset(string dataPath)                  fresh engine: every object, scene, prefab and resource dropped, input and
//                                                time cleared, Application.persistentDataPath = dataPath (created),
//                                                PlayerPrefs reloaded from it, streamingAssetsPath = <AppContext.BaseDirectory>/StreamingAssets,
//                                                Screen 1080x1920, platform Android, systemLanguage Japanese, targetFrameRate -1,
//                                                Random reseeded (seed 0), Errors cleared, QuitRequested false. Out is kept.
//   void Seed(int seed)                          reseeds UnityEngine.Random.
//   void RegisterScene(string name, Action build)  SceneManager.LoadScene(name) runs build at the end of the frame;
//                                                objects made while build runs get Awake/OnEnable after it returns.
//   void LoadScene(string name)                  loads now (the first scene).
//   GameObject MakePrefab(string resourcePath, Func<GameObject> build)
//                                                objects made in build are assets (no Awake/Start/Update, not in the
//                                                scene, never destroyed by scene loads); Resources.Load(resourcePath)
//                                                returns the root when resourcePath != null.
//   void RegisterResource(string path, Object asset)   Material, AudioClip, Sprite... for Resources.Load.
//   void Step(float dt = 1f/60f)                 one frame: Start, Update, coroutines, LateUpdate, layout groups, OnGUI,
//                                                end-of-frame coroutines, destroys, pending scene load; input edges cleared.
//   void Run(float seconds)                      Step at 60 fps for that long.
//   void Press(Vector2 screen) / Move(Vector2) / Release(Vector2)
//                                                a finger on the screen: Input mouse state + the EventSystem (UI raycast,
//                                                IPointerDown/Drag(Begin/End)/Up/Click handlers).
//   void Pointer(GameObject target, PointerKind kind, Vector2 screen)
//                                                handler of that kind on every active enabled component of target.
//   void Click(GameObject target)                Down, Up, Click at the target's centre on screen.
//   void PressKey(KeyCode k)                     Input.GetKeyDown(k)/GetKey(k) true during the next Step.
//   GameObject Find(string nameOrPath)           a scene object by name or "a/b" path, inactive ones included.
//   string Tree(GameObject root = null)          one line per object (indented): name, [on]/[off] (activeSelf), pos (world),
//                                                scale (local), rot (z, when not 0), size (RectTransform), then image=<sprite>
//                                                color=(r,g,b,a), text="...", texture=<name> (renderer material),
//                                                line=<points>, slider=<value>, camera size.
//   TextWriter Out                               where Debug.Log, "sound: <clip>", "movie: <path>", "open url: <url>",
//                                                "quit" and the service stand-ins print (default Console.Out).
//   void SetupCanvas(Canvas c, float canvasWidth)  overlay canvas: position (W/2, H/2), scale W/canvasWidth,
//                                                sizeDelta (canvasWidth, H/scale); UI world space == screen pixels.
// Additions:
//   bool QuitRequested                           set by Application.Quit().
//   List<string> Errors                          Debug.LogError messages and exceptions thrown by scripts (caught and
//                                                printed as "exception: ..." like Unity's console; the frame goes on).
//   string ActiveScene                           the loaded scene's name.
//   int Frame                                    frames stepped since Reset.
//   Vector2 ScreenPoint(GameObject target)       the target's centre on screen (UI rect centre, else Camera.main projection).
//   GameObject RaycastUI(Vector2 screen)         the topmost UI graphic under the point (what Press would hit), or null.
//   bool IsPressed                               a Press is held.
//
// UI geometry (simplified): RectTransform.anchoredPosition == localPosition.xy (anchors ignored); rect =
// (-pivot * sizeDelta, sizeDelta); layout groups place active children once a frame. UI raycast: topmost
// (higher Canvas.sortingOrder of the root/override canvas, then later in hierarchy order) active object under a
// Canvas with an enabled Graphic whose raycastTarget is true and whose rect holds the point; CanvasGroup with
// blocksRaycasts false hides its subtree.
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
		public static readonly List<string> Errors = new List<string>();
		public static string ActiveScene { get { return Engine.activeScene; } }
		public static int Frame { get { return Engine.frame; } }
		public static bool IsPressed { get { return s_Press != null; } }

		static PointerEventData s_Press;

		public static void Reset(string dataPath)
		{
			Engine.ResetAll();
			Input.ResetAll();
			s_Press = null;
			Errors.Clear();
			QuitRequested = false;
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			Application.platform = RuntimePlatform.Android;
			Application.systemLanguage = SystemLanguage.Japanese;
			Application.targetFrameRate = -1;
			Screen.width = 1080;
			Screen.height = 1920;
			GUI.color = Color.white;
			EventSystem.current = null;
			PlayerPrefs.Reload();
			Seed(0);
		}
		public static void Seed(int seed) { Random.InitState(seed); }

		public static void RegisterScene(string name, Action build)
		{
			if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
			Engine.scenes[name] = build;
		}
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
		public static void PressKey(KeyCode k)
		{
			Input.s_KeysDown.Add(k);
			Input.s_KeysHeld.Add(k);
		}

		// ---------------- pointer ----------------
		static void SetMouse(Vector2 s) { Input.s_Mouse = new Vector3(s.x, s.y, 0f); }
		public static void Press(Vector2 screen)
		{
			if (s_Press != null) Release(screen);
			SetMouse(screen);
			Input.s_Held[0] = true;
			Input.s_Down[0] = true;
			var hit = RaycastUI(screen);
			var e = new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen, eligibleForClick = true, clickCount = 1, clickTime = Time.unscaledTime };
			e.pointerEnter = hit;
			e.rawPointerPress = hit;
			s_Press = e;
			if (hit == null) return;
			var pressed = ExecuteEvents.ExecuteHierarchy(hit, e, ExecuteEvents.pointerDownHandler);
			if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
			e.pointerPress = pressed;
			e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
		}
		public static void Move(Vector2 screen)
		{
			SetMouse(screen);
			var e = s_Press;
			if (e == null) return;
			e.delta = screen - e.position;
			e.position = screen;
			if (e.pointerDrag == null) return;
			if (!e.dragging)
			{
				e.dragging = true;
				ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
			}
			ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
		}
		public static void Release(Vector2 screen)
		{
			SetMouse(screen);
			Input.s_Held[0] = false;
			Input.s_Up[0] = true;
			var e = s_Press;
			s_Press = null;
			if (e == null) return;
			e.delta = screen - e.position;
			e.position = screen;
			if (e.pointerPress != null)
			{
				ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
				var clickTarget = ExecuteEvents.GetEventHandler<IPointerClickHandler>(RaycastUI(screen));
				if (clickTarget != null && clickTarget == e.pointerPress && e.eligibleForClick)
					ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
			}
			if (e.dragging && e.pointerDrag != null) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
		}
		public static void Pointer(GameObject target, PointerKind kind, Vector2 screen)
		{
			SetMouse(screen);
			if (Object.IsNull(target)) return;
			var e = new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen, eligibleForClick = true, clickCount = 1 };
			e.pointerPress = target; e.rawPointerPress = target; e.pointerDrag = target; e.pointerEnter = target;
			switch (kind)
			{
				case PointerKind.Down: ExecuteEvents.Execute(target, e, ExecuteEvents.pointerDownHandler); break;
				case PointerKind.Drag: e.dragging = true; ExecuteEvents.Execute(target, e, ExecuteEvents.dragHandler); break;
				case PointerKind.Up: ExecuteEvents.Execute(target, e, ExecuteEvents.pointerUpHandler); break;
				case PointerKind.Click: ExecuteEvents.Execute(target, e, ExecuteEvents.pointerClickHandler); break;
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
		public static GameObject RaycastUI(Vector2 screen)
		{
			GameObject best = null;
			int bestSort = int.MinValue, order = 0, bestOrder = -1;
			foreach (var root in Engine.objects.ToArray())
			{
				if (root.m_Destroyed || !ReferenceEquals(root.transform.m_Parent, null) || !root.activeInHierarchy) continue;
				Walk(root.transform, null, 0, screen, ref order, ref best, ref bestSort, ref bestOrder);
			}
			return best;
		}
		static void Walk(Transform t, Canvas canvas, int sort, Vector2 screen, ref int order, ref GameObject best, ref int bestSort, ref int bestOrder)
		{
			var go = t.gameObject;
			if (go.m_Destroyed || !go.m_ActiveSelf) return;
			order++;
			foreach (var c in go.m_Components)
			{
				if (c is Canvas cv && !cv.m_Destroyed)
				{
					if (!cv.m_Enabled) return;
					if (canvas == null || cv.overrideSorting) sort = cv.sortingOrder;
					canvas = cv;
				}
				if (c is CanvasGroup cg && cg.m_Enabled && !cg.m_Destroyed && !cg.blocksRaycasts) return;
			}
			if (canvas != null)
			{
				var rt = t as RectTransform;
				if (rt != null)
				{
					foreach (var c in go.m_Components)
					{
						var g = c as Graphic;
						if (g == null || g.m_Destroyed || !g.m_Enabled || !g.m_RaycastTarget) continue;
						Vector3 l = rt.InverseTransformPoint(new Vector3(screen.x, screen.y, rt.position.z));
						if (!rt.rect.Contains(new Vector2(l.x, l.y))) continue;
						if (sort > bestSort || (sort == bestSort && order > bestOrder))
						{
							best = go; bestSort = sort; bestOrder = order;
						}
						break;
					}
				}
			}
			foreach (var ch in t.m_Children.ToArray()) Walk(ch, canvas, sort, screen, ref order, ref best, ref bestSort, ref bestOrder);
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
				else if (c is RawImage raw) sb.Append(" rawimage").Append(off).Append('=').Append(TexName(raw.m_Texture)).Append(" color=").Append(C(raw.m_Color));
				else if (c is Text txt) sb.Append(" text").Append(off).Append("=\"").Append(txt.m_Text.Replace("\n", "\\n")).Append('"');
				else if (c is Slider sl) sb.Append(" slider").Append(off).Append('=').Append(Mathf.F(sl.m_Value));
				else if (c is SpriteRenderer sr) sb.Append(" sprite").Append(off).Append('=').Append(SpriteName(sr.sprite)).Append(" color=").Append(C(sr.color));
				else if (c is LineRenderer lr) sb.Append(" line").Append(off).Append('=').Append(lr.m_Positions.Count);
				else if (c is Renderer rd) sb.Append(" texture").Append(off).Append('=').Append(rd.m_Material == null ? "no material" : TexName(rd.m_Material.mainTexture));
				else if (c is Camera cam) sb.Append(" camera").Append(off).Append(" size=").Append(Mathf.F(cam.orthographicSize));
			}
			sb.Append('\n');
			foreach (var ch in t.m_Children) if (!ch.m_Destroyed) TreeLine(sb, ch, depth + 1);
		}
	}
}
