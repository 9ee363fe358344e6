// Stand-in for the Unity engine: built-in components (Camera, renderers, LineRenderer, AudioSource, Animation,
// 2D colliders with Physics2D, Canvas). Nothing is drawn or heard: plays are printed to Host.Out.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Orthographic maths only, looking along +z; the camera's rotation is ignored.
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		[NonSerialized] float m_Aspect = -1f;

		public float aspect
		{
			get { return m_Aspect > 0 ? m_Aspect : (float)Screen.width / Screen.height; }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1f; }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var go in Engine.objects)
				{
					if (go.m_Destroyed || !go.activeInHierarchy) continue;
					foreach (var c in go.m_Components)
					{
						var cam = c as Camera;
						if (cam == null || cam.m_Destroyed || !cam.m_Enabled) continue;
						if (go.CompareTag("MainCamera")) return cam;
						if (first == null) first = cam;
					}
				}
				return first;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				var l = new List<Camera>();
				foreach (var go in Engine.objects)
					if (!go.m_Destroyed && go.activeInHierarchy)
						foreach (var c in go.m_Components) if (c is Camera cam && cam.m_Enabled && !cam.m_Destroyed) l.Add(cam);
				return l.ToArray();
			}
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = transform.position;
			float W = Screen.width, H = Screen.height;
			return new Vector3(p.x + (s.x / W - 0.5f) * 2f * orthographicSize * aspect, p.y + (s.y / H - 0.5f) * 2f * orthographicSize, p.z + s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			float W = Screen.width, H = Screen.height;
			return new Vector3(((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f) * W, ((w.y - p.y) / (2f * orthographicSize) + 0.5f) * H, w.z - p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 s = WorldToScreenPoint(w);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), Vector3.forward); }
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal Material m_Material;
		[NonSerialized] bool m_Instanced;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public int sortingLayerID { get { return SortingLayer.NameToID(sortingLayerName); } set { sortingLayerName = SortingLayer.IDToName(value); } }
		// The first read makes this renderer's own copy, as Unity does.
		public Material material
		{
			get
			{
				if (!m_Instanced && m_Material != null)
				{
					var m = new Material(m_Material);
					m.name = m_Material.name + " (Instance)";
					m_Material = m;
					m_Instanced = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_Instanced = false; }
		}
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_Instanced = false; } }
		public Material[] materials { get { var m = material; return m == null ? new Material[0] : new[] { m }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return m_Material == null ? new Material[0] : new[] { m_Material }; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class LineRenderer : Renderer
	{
		internal List<Vector3> m_Positions = new List<Vector3>();
		public float startWidth = 1f, endWidth = 1f, widthMultiplier = 1f;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true;
		public bool loop;
		public int positionCount
		{
			get { return m_Positions.Count; }
			set
			{
				if (value < 0) value = 0;
				while (m_Positions.Count > value) m_Positions.RemoveAt(m_Positions.Count - 1);
				while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
			}
		}
		[Obsolete] public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero; }
		public void SetPositions(Vector3[] positions) { m_Positions = new List<Vector3>(positions); }
		public int GetPositions(Vector3[] positions)
		{
			int n = Math.Min(positions.Length, m_Positions.Count);
			for (int i = 0; i < n; i++) positions[i] = m_Positions[i];
			return n;
		}
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	// Plays are printed to Host.Out as "sound: <clip name>" unless the volume is 0 or the source is muted.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake;   // Unity's default is true; false here so that nothing plays unasked
		public float spatialBlend;
		public int priority = 128;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] double m_Start, m_PausedAt, m_OneShotEnd = double.NegativeInfinity;

		double Length(AudioClip c) { return c == null ? 0 : c.length / Math.Max(Math.Abs(pitch), 1e-6f); }
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !m_Paused && clip != null && (loop || Engine.time - m_Start < Length(clip))) return true;
				return Engine.time < m_OneShotEnd;
			}
		}
		public float time
		{
			get { return m_Playing ? (float)((m_Paused ? m_PausedAt : Engine.time) - m_Start) : 0f; }
			set { m_Start = Engine.time - value; }
		}
		void Print(AudioClip c, float scale)
		{
			if (mute || volume * scale <= 0f) return;
			Host.Out.WriteLine("sound: " + c.name);
		}
		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (clip == null) return;
			m_Playing = true; m_Paused = false;
			m_Start = Engine.time;
			Print(clip, 1f);
		}
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			m_OneShotEnd = Math.Max(m_OneShotEnd, Engine.time + Length(c));
			Print(c, volumeScale);
		}
		public void Stop() { m_Playing = false; m_Paused = false; m_OneShotEnd = double.NegativeInfinity; }
		public void Pause()
		{
			if (!m_Playing || m_Paused) return;
			m_Paused = true; m_PausedAt = Engine.time;
		}
		public void UnPause()
		{
			if (!m_Paused) return;
			m_Paused = false; m_Start += Engine.time - m_PausedAt;
		}
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip != null && volume > 0f) Host.Out.WriteLine("sound: " + clip.name);
		}
		internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
		internal override void EngineDisable() { Stop(); }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	// Timing only: a state plays for clip.length / |speed| seconds (forever when looping).
	public sealed class AnimationState : IEngineCloneable
	{
		internal string m_Name;
		internal AnimationClip m_Clip;
		internal float m_Speed = 1f;
		internal WrapMode m_WrapMode;
		[NonSerialized] internal bool m_Playing;
		[NonSerialized] internal double m_Progress, m_SegStart;
		public string name { get { return m_Name; } set { m_Name = value; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip == null ? 0f : m_Clip.length; } }
		public float speed
		{
			get { return m_Speed; }
			set { if (m_Playing) { m_Progress = Progress(); m_SegStart = Engine.time; } m_Speed = value; }
		}
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public bool enabled { get { return m_Playing; } set { if (value && !m_Playing) Start(); else if (!value) m_Playing = false; } }
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public float time
		{
			get { return m_Playing ? (float)Progress() * Math.Sign(m_Speed == 0 ? 1 : m_Speed) : 0f; }
			set { m_Progress = Math.Abs(value); m_SegStart = Engine.time; }
		}
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0 ? m_Speed / length : 0f; } set { speed = value * length; } }
		internal double Progress() { return m_Progress + (Engine.time - m_SegStart) * Math.Abs(m_Speed); }
		internal void Start() { m_Playing = true; m_Progress = 0; m_SegStart = Engine.time; }
		internal bool Loops(WrapMode animMode)
		{
			WrapMode w = m_WrapMode != WrapMode.Default ? m_WrapMode : (m_Clip != null && m_Clip.wrapMode != WrapMode.Default ? m_Clip.wrapMode : animMode);
			return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever;
		}
		internal bool IsPlaying(WrapMode animMode) { return m_Playing && (Loops(animMode) || Progress() < length); }
		object IEngineCloneable.CloneFor(Func<Object, Object> remap)
		{
			return new AnimationState { m_Name = m_Name, m_Clip = (AnimationClip)remap(m_Clip), m_Speed = m_Speed, m_WrapMode = m_WrapMode, weight = weight, layer = layer };
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] internal AnimationClip m_Clip;
		public bool playAutomatically = true;
		// Setting clip also makes its state (named after the clip) when the Animation has none.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; if (value != null && State(value.name) == null) AddClip(value, value.name); }
		}
		public WrapMode wrapMode;
		internal List<AnimationState> m_States = new List<AnimationState>();

		AnimationState State(string n)
		{
			foreach (var s in m_States) if (s.m_Name == n) return s;
			return null;
		}
		public AnimationState this[string name] { get { return State(name); } }
		public void AddClip(AnimationClip c, string newName)
		{
			if (c == null) return;
			var s = State(newName);
			if (s == null) m_States.Add(new AnimationState { m_Name = newName, m_Clip = c });
			else s.m_Clip = c;
		}
		public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame) { AddClip(c, newName); }
		public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(c, newName); }
		public void RemoveClip(string n) { m_States.RemoveAll(s => s.m_Name == n); }
		public void RemoveClip(AnimationClip c) { m_States.RemoveAll(s => s.m_Clip == c); }
		public AnimationClip GetClip(string n) { var s = State(n); return s == null ? null : s.m_Clip; }
		public int GetClipCount() { return m_States.Count; }
		public bool isPlaying { get { foreach (var s in m_States) if (s.IsPlaying(wrapMode)) return true; return false; } }
		public bool IsPlaying(string n) { var s = State(n); return s != null && s.IsPlaying(wrapMode); }

		// Play() plays `clip` (its state is made when missing). A state that is still playing is not rewound.
		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			if (clip == null) return false;
			if (State(clip.name) == null) AddClip(clip, clip.name);
			return Play(clip.name, mode);
		}
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			var s = State(animation);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			if (!isActiveAndEnabled) return false;
			foreach (var o in m_States) if (o != s) o.m_Playing = false;
			if (!s.IsPlaying(wrapMode)) s.Start();
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { Play(animation); }
		public AnimationState PlayQueued(string animation) { Play(animation); return State(animation); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return State(animation); }
		public void Stop() { foreach (var s in m_States) s.m_Playing = false; }
		public void Stop(string n) { var s = State(n); if (s != null) s.m_Playing = false; }
		public void Rewind() { foreach (var s in m_States) s.time = 0; }
		public void Rewind(string n) { var s = State(n); if (s != null) s.time = 0; }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }
		internal override void EngineEnable()
		{
			if (clip != null && State(clip.name) == null) AddClip(clip, clip.name);
			if (playAutomatically && clip != null) Play();
		}
		internal override void EngineDisable() { Stop(); }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;
		public bool usedByEffector;
		public bool OverlapPoint(Vector2 point)
		{
			Transform t = transform;
			Vector3 l = t.InverseTransformPoint(new Vector3(point.x, point.y, t.position.z));
			return ContainsLocal(new Vector2(l.x - offset.x, l.y - offset.y));
		}
		internal virtual bool ContainsLocal(Vector2 p) { return false; }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override bool ContainsLocal(Vector2 p) { return Math.Abs(p.x) <= size.x * 0.5f && Math.Abs(p.y) <= size.y * 0.5f; }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool ContainsLocal(Vector2 p) { return p.sqrMagnitude <= radius * radius; }
	}
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		internal override bool ContainsLocal(Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
				if ((points[i].y > p.y) != (points[j].y > p.y) && p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x)
					inside = !inside;
			return inside;
		}
	}
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public bool isKinematic;
		public Vector2 velocity;
		public float angularVelocity;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		public Collider2D collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
		public Rigidbody2D rigidbody { get { return m_Collider == null ? null : m_Collider.GetComponent<Rigidbody2D>(); } }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}

	// Raycast tests the ray's start point: the hit is the topmost (last made) active enabled collider there.
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		static List<Collider2D> At(Vector2 p, int layerMask)
		{
			var l = new List<Collider2D>();
			foreach (var go in Engine.objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (var c in go.m_Components)
					if (c is Collider2D col && col.m_Enabled && !col.m_Destroyed && col.OverlapPoint(p)) l.Add(col);
			}
			l.Sort((a, b) => b.m_Id.CompareTo(a.m_Id));
			return l;
		}
		static RaycastHit2D Hit(Collider2D c, Vector2 p) { return new RaycastHit2D { m_Collider = c, point = p, normal = Vector2.zero, distance = 0f }; }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var l = At(origin, layerMask);
			return l.Count > 0 ? Hit(l[0], origin) : new RaycastHit2D();
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
		{
			var l = At(origin, layerMask);
			var r = new RaycastHit2D[l.Count];
			for (int i = 0; i < r.Length; i++) r[i] = Hit(l[i], origin);
			return r;
		}
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { var l = At(point, layerMask); return l.Count > 0 ? l[0] : null; }
		public static Collider2D[] OverlapPointAll(Vector2 point) { return At(point, DefaultRaycastLayers).ToArray(); }
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	// Treated as an overlay canvas: its world space is screen pixels (see Host.SetupCanvas).
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera;
		public float planeDistance = 100f;
		public int sortingOrder;
		public bool overrideSorting;
		public bool pixelPerfect;
		public string sortingLayerName = "Default";
		public int sortingLayerID { get { return SortingLayer.NameToID(sortingLayerName); } set { sortingLayerName = SortingLayer.IDToName(value); } }
		public float scaleFactor { get { return transform.lossyScale.x; } set { } }
		public float referencePixelsPerUnit { get; set; } = 100f;
		public bool isRootCanvas { get { return ReferenceEquals(transform.parent, null) || transform.parent.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas
		{
			get
			{
				Canvas r = this;
				for (var t = transform.parent; !ReferenceEquals(t, null); t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; }
				return r;
			}
		}
		public static void ForceUpdateCanvases() { UI.LayoutGroup.LayoutAll(); }
	}
	public sealed class CanvasRenderer : Component
	{
		public float GetAlpha() { return 1f; }
		public void SetAlpha(float a) { }
		public bool cull { get; set; }
	}
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}
}
