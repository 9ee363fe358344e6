// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject), coroutines and the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	// Engine classes whose fields need more than a reference copy when cloned.
	internal interface IEngineCloneable
	{
		object CloneFor(Func<Object, Object> remap);
	}

	public class Object
	{
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] internal int m_Id;
		[NonSerialized] string m_Name = "";

		public Object() { m_Id = ++Engine.nextId; }

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string v) { m_Name = v ?? ""; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			var o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}
		public override int GetHashCode() { return m_Id; }

		// ---- destroy ----
		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.pendingDestroy.Add(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
			if (IsNull(go)) return;
			if (!ReferenceEquals(go.transform.parent, null))
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_DontDestroy = true;
		}

		// ---- instantiate ----
		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, true, position, rotation); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, true, true, position, rotation); }

		// ---- find (active scene objects, creation order) ----
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.objects)
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (var c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (var go in Engine.objects)
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (var c in go.m_Components) if (!c.m_Destroyed && c is T t) l.Add(t);
			return l.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_IsAsset;
		[NonSerialized] internal bool m_DontDestroy;
		[NonSerialized] string m_Tag = "Untagged";

		public GameObject(string name) : this(name, (Type[])null) { }
		public GameObject(string name, params Type[] components)
		{
			bool rect = false;
			if (components != null) foreach (var t in components) if (t == typeof(RectTransform)) rect = true;
			Init(name, rect ? typeof(RectTransform) : typeof(Transform));
			if (components != null)
				foreach (var t in components)
					if (t != null && !typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(string name, Type transformType, bool _) { Init(name, transformType); }
		void Init(string name, Type transformType)
		{
			this.name = name;
			var tr = (Transform)Activator.CreateInstance(transformType, true);
			tr.m_GO = this;
			m_Components.Add(tr);
			Engine.RegisterGameObject(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any tag string is accepted and stored here, unlike Unity, which rejects a tag that is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf) return false;
				var p = transform.m_Parent;
				return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			Engine.ChangeHierarchy(this, () => m_ActiveSelf = value);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return AddComponentInternal(type, true); }
		internal Component AddComponentInternal(Type type, bool full)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
				return type == typeof(RectTransform) ? UpgradeToRect() : transform;
			if (full)
			{
				foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (GetComponent(rc.m_Type0) == null) AddComponentInternal(rc.m_Type0, true);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GO = this;
			m_Components.Add(c);
			Engine.OnComponentAdded(c, full);
			return c;
		}
		internal RectTransform UpgradeToRect()
		{
			var old = transform;
			if (old is RectTransform r) return r;
			var rt = new RectTransform();
			rt.m_GO = this;
			rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (!ReferenceEquals(old.m_Parent, null)) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			rt.m_Children = old.m_Children;
			foreach (var ch in rt.m_Children) ch.m_Parent = rt;
			old.m_Children = new List<Transform>();
			old.m_Parent = null;
			old.m_Destroyed = true;
			m_Components[0] = rt;
			return rt;
		}

		public T GetComponent<T>()
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		// ---- messages ----
		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }

		// ---- find ----
		public static GameObject Find(string name) { return Engine.FindGameObject(name, false); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GO;
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_EnableCalled;

		internal override string GetName() { return ReferenceEquals(m_GO, null) ? base.GetName() : m_GO.name; }
		internal override void SetName(string v) { if (ReferenceEquals(m_GO, null)) base.SetName(v); else m_GO.name = v; }
		public GameObject gameObject { get { return m_GO; } }
		public Transform transform { get { return m_GO.transform; } }

		public T GetComponent<T>() { return m_GO.GetComponent<T>(); }

		// hooks for the engine's own components (never user messages)
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.OnEnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && !ReferenceEquals(m_GO, null) && m_GO.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Started, m_Bound;
		[NonSerialized] internal Engine.MessageSet m_Msgs;
		[NonSerialized] internal Action m_Update, m_OnGUI;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = null;
			foreach (var k in Engine.Candidates(GetType(), methodName))
				if (k.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(k.ReturnType)) { m = k; break; }
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, m));
		}
	}

	public class ScriptableObject : Object { }

	// ---- coroutines and yield instructions ----
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal int m_LastFrame;
		internal double m_ResumeAt;
		internal Coroutine() { }
	}

	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
