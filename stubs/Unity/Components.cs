// Stand-in for the Unity engine: built-in components (Camera, renderers, LineRenderer, AudioSource, Animation,
// 2D colliders with Physics2D, Canvas). Nothing is drawn or heard: plays are printed to Host.Out.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Orthographic maths only, looking along +z; the camera's rotation is ignored.
	public class Camera : Behaviour
	{
		/// <summary>
		/// A camera added here starts orthographic, unlike Unity, where a newly added camera starts
		/// with a perspective projection.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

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
						// With no camera tagged MainCamera, this stub falls back to the first
						// enabled camera it finds, whereas Unity's Camera.main returns null in
						// that case.
						if (go.tag == "MainCamera") return cam;
						if (first == null) first = cam;
					}
				}
				return first;
			}
		}

		/// <summary>
		/// The orthographic flag is never read, so these conversions stay orthographic even when it
		/// is false, unlike Unity, which then projects in perspective.
		/// </summary>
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
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), Vector3.forward); }
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal Material m_Material;
		[NonSerialized] bool m_Instanced;
		public int sortingLayerID;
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
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; }

	public class LineRenderer : Renderer
	{
		internal List<Vector3> m_Positions = new List<Vector3>();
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
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero; }
	}

	// Plays are printed to Host.Out as "sound: <clip name>" unless the volume is 0.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] double m_Start, m_OneShotEnd = double.NegativeInfinity;

		double Length(AudioClip c) { return c == null ? 0 : c.length / Math.Max(Math.Abs(pitch), 1e-6f); }
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !m_Paused && clip != null && (loop || Engine.time - m_Start < Length(clip))) return true;
				return Engine.time < m_OneShotEnd;
			}
		}
		void Print(AudioClip c) { if (volume > 0f) Host.Out.WriteLine("sound: " + c.name); }
		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (clip == null) return;
			m_Playing = true; m_Paused = false;
			m_Start = Engine.time;
			Print(clip);
		}
		public void PlayOneShot(AudioClip c)
		{
			if (c == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			m_OneShotEnd = Math.Max(m_OneShotEnd, Engine.time + Length(c));
			Print(c);
		}
		public void Stop() { m_Playing = false; m_Paused = false; m_OneShotEnd = double.NegativeInfinity; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		internal override void EngineDisable() { Stop(); }
	}

	// Timing only: a state plays for clip.length / |speed| seconds.
	public sealed class AnimationState : IEngineCloneable
	{
		internal string m_Name;
		internal AnimationClip m_Clip;
		internal float m_Speed = 1f;
		[NonSerialized] internal bool m_Playing;
		[NonSerialized] internal double m_Progress, m_SegStart;
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip == null ? 0f : m_Clip.length; } }
		public float speed
		{
			get { return m_Speed; }
			set { if (m_Playing) { m_Progress = Progress(); m_SegStart = Engine.time; } m_Speed = value; }
		}
		internal double Progress() { return m_Progress + (Engine.time - m_SegStart) * Math.Abs(m_Speed); }
		internal void Start() { m_Playing = true; m_Progress = 0; m_SegStart = Engine.time; }
		internal bool IsPlaying() { return m_Playing && Progress() < length; }
		object IEngineCloneable.CloneFor(Func<Object, Object> remap)
		{
			return new AnimationState { m_Name = m_Name, m_Clip = (AnimationClip)remap(m_Clip), m_Speed = m_Speed };
		}
	}

	public sealed class Animation : Behaviour
	{
		[SerializeField] internal AnimationClip m_Clip;
		// Setting clip also makes its state (named after the clip) when the Animation has none.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; if (value != null && State(value.name) == null) AddClip(value, value.name); }
		}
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
		public bool isPlaying { get { foreach (var s in m_States) if (s.IsPlaying()) return true; return false; } }

		// Play() plays `clip` (its state is made when missing). A state that is still playing is not rewound.
		public bool Play()
		{
			if (clip == null) return false;
			if (State(clip.name) == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}
		bool Play(string animation)
		{
			var s = State(animation);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			if (!isActiveAndEnabled) return false;
			foreach (var o in m_States) if (o != s) o.m_Playing = false;
			if (!s.IsPlaying()) s.Start();
			return true;
		}
		public void Stop() { foreach (var s in m_States) s.m_Playing = false; }
		internal override void EngineEnable()
		{
			if (clip != null && State(clip.name) == null) AddClip(clip, clip.name);
			if (clip != null) Play();   // playAutomatically
		}
		internal override void EngineDisable() { Stop(); }
	}

	public class Collider2D : Behaviour
	{
		internal bool OverlapPoint(Vector2 point)
		{
			Transform t = transform;
			Vector3 l = t.InverseTransformPoint(new Vector3(point.x, point.y, t.position.z));
			return ContainsLocal(new Vector2(l.x, l.y));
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
		/// <summary>
		/// The point is tested in local space, so a non-uniform scale turns the circle into an
		/// ellipse, whereas Unity keeps a circle collider round and scales its radius by the larger
		/// of the x and y scales.
		/// </summary>
		internal override bool ContainsLocal(Vector2 p) { return p.sqrMagnitude <= radius * radius; }
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		public Collider2D collider { get { return m_Collider; } }
	}

	// Raycast tests the ray's start point: the hit is the topmost (last made) active enabled collider there.
	public static class Physics2D
	{
		/// <summary>
		/// The direction argument is ignored, so a collider further along the ray is never hit,
		/// whereas Unity's Raycast reports the first collider met along the direction.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D hit = null;
			foreach (var go in Engine.objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.m_Components)
					if (c is Collider2D col && col.m_Enabled && !col.m_Destroyed && col.OverlapPoint(origin) && (hit == null || col.m_Id > hit.m_Id)) hit = col;
			}
			return new RaycastHit2D { m_Collider = hit };
		}
	}

	// Treated as an overlay canvas: its world space is screen pixels (see Host.SetupCanvas).
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour { }
}
