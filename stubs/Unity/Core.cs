// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject), coroutines and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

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
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_Id; }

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
		public override string ToString() { return (IsNull(this) ? "null" : name) + " (" + GetType().FullName + ")"; }

		internal Object ShallowClone()
		{
			var o = (Object)MemberwiseClone();
			o.m_Id = ++Engine.nextId;
			o.m_Destroyed = false;
			return o;
		}

		// ---- destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) Engine.DestroyNow(obj, allowDestroyingAssets); }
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
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		// ---- find (active scene objects, creation order) ----
		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in Engine.FindObjects(type, true)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Engine.FindObjects(type, false)).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (var o in Engine.FindObjects(typeof(T), false)) l.Add((T)o);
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
		public int layer;

		public GameObject() : this("New Game Object") { }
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
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public bool CompareTag(string t) { return m_Tag == t; }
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
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool isStatic { get; set; }
		public SceneManagement.Scene scene
		{
			get { return transform.root.gameObject.m_DontDestroy ? new SceneManagement.Scene { m_Name = "DontDestroyOnLoad" } : SceneManagement.SceneManager.GetActiveScene(); }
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
					foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
						if (rt != null && GetComponent(rt) == null) AddComponentInternal(rt, true);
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
		public Component GetComponent(string type)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) l.Add(t);
			return l.ToArray();
		}
		public Component[] GetComponents(Type type)
		{
			var l = new List<Component>();
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (var go in Engine.Subtree(this))
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				var c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			foreach (var go in Engine.Subtree(this))
				if (includeInactive || go.activeInHierarchy) l.AddRange(go.GetComponents<T>());
			return l.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			for (var t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
				if (includeInactive || t.gameObject.activeInHierarchy) l.AddRange(t.gameObject.GetComponents<T>());
			return l.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var go in Engine.Subtree(this))
				if (go.activeInHierarchy) any |= Engine.SendMessage(go, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
				any |= Engine.SendMessage(t.gameObject, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- find ----
		public static GameObject Find(string name) { return Engine.FindGameObject(name, false); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in Engine.objects) if (!go.m_Destroyed && go.activeInHierarchy && go.m_Tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (var go in Engine.objects) if (!go.m_Destroyed && go.activeInHierarchy && go.m_Tag == tag) l.Add(go);
			return l.ToArray();
		}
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
		public string tag { get { return m_GO.tag; } set { m_GO.tag = value; } }
		public bool CompareTag(string t) { return m_GO.CompareTag(t); }

		public T GetComponent<T>() { return m_GO.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GO.GetComponent(type); }
		public Component GetComponent(string type) { return m_GO.GetComponent(type); }
		public bool TryGetComponent<T>(out T component) { return m_GO.TryGetComponent(out component); }
		public T[] GetComponents<T>() { return m_GO.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_GO.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_GO.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GO.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GO.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GO.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GO.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GO.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GO.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GO.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GO.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GO.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GO.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { m_GO.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GO.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_GO.BroadcastMessage(methodName, value, options); }

		// hooks for the engine's own components (never user messages)
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		internal virtual void EngineDestroy() { }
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
		[NonSerialized] internal Action m_Update, m_LateUpdate, m_OnGUI;
		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindCoroutineMethod(GetType(), methodName, value != null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object r;
			try { r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException e) { Engine.Report(e.InnerException); return null; }
			catch (Exception e) { Engine.Report(e); return null; }
			var e2 = r as IEnumerator;
			return e2 == null ? null : Engine.StartCoroutine(this, e2, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_MethodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_Root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => !c.m_IsInvoke); }

		public void Invoke(string methodName, float time) { Engine.StartInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.StartInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.StopCoroutines(this, c => c.m_IsInvoke); }
		public void CancelInvoke(string methodName) { Engine.StopCoroutines(this, c => c.m_IsInvoke && c.m_MethodName == methodName); }
		public bool IsInvoking() { return Engine.HasCoroutine(this, c => c.m_IsInvoke); }
		public bool IsInvoking(string methodName) { return Engine.HasCoroutine(this, c => c.m_IsInvoke && c.m_MethodName == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallScriptableMessages(so);
			return so;
		}
	}

	// ---- coroutines and yield instructions ----
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		double m_End;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; m_End = Engine.realtime + time; }
		public override bool keepWaiting { get { return Engine.realtime + 1e-6 < m_End; } }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_P;
		public WaitUntil(Func<bool> predicate) { m_P = predicate; }
		public override bool keepWaiting { get { return !m_P(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_P;
		public WaitWhile(Func<bool> predicate) { m_P = predicate; }
		public override bool keepWaiting { get { return m_P(); } }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed { add { value?.Invoke(this); } remove { } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal string m_MethodName;
		internal bool m_Done, m_IsInvoke, m_EndOfFrame;
		internal int m_LastFrame = -1;
		internal double m_ResumeAt = double.NegativeInfinity;
		internal bool m_Realtime;
		internal Coroutine m_WaitFor;
		internal CustomYieldInstruction m_Custom;
		internal Coroutine() { }
	}

	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
