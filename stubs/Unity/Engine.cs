// Stand-in for the Unity engine: the runtime behind the object model (lifecycle calls, messages, coroutines,
// end-of-frame destroys, scene loads, the frame loop driven by Host.Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static int nextId;
		internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, creation order
		internal static readonly List<GameObject> assets = new List<GameObject>();    // prefab objects made by Host.MakePrefab
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();   // destroyed at the end of the frame
		internal static readonly List<GameObject> built = new List<GameObject>();       // objects made while a builder runs
		internal static int deferDepth, assetDepth, frame;
		internal static double time;
		internal static float deltaTime;
		internal static string pendingScene, activeScene = "";
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

		// ---------------- registration ----------------
		internal static void RegisterGameObject(GameObject go)
		{
			if (assetDepth > 0)
			{
				go.m_IsAsset = true;
				assets.Add(go);
			}
			else objects.Add(go);
			if (deferDepth > 0 || assetDepth > 0) built.Add(go);
		}

		internal static void OnComponentAdded(Component c, bool wake)
		{
			var go = c.m_GO;
			if (!go.m_IsAsset && c is MonoBehaviour mb) behaviours.Add(mb);
			if (wake && CanWake(go)) WakeComponent(c);
		}

		internal static bool CanWake(GameObject go)
		{
			return deferDepth == 0 && !go.m_IsAsset && !go.m_Destroyed && go.activeInHierarchy;
		}

		// ---------------- lifecycle ----------------
		internal sealed class MessageSet
		{
			/// <summary>
			/// These five are the only messages looked up, and this frame loop has no FixedUpdate
			/// or LateUpdate phase, unlike Unity, which calls both every frame for enabled
			/// behaviours.
			/// </summary>
			public MethodInfo Awake, OnDisable, Start, Update, OnGUI;
		}
		static readonly Dictionary<Type, MessageSet> msgCache = new Dictionary<Type, MessageSet>();

		static MethodInfo FindMessage(Type t, string name)
		{
			for (var k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
			{
				var m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}
		static MessageSet Messages(Type t)
		{
			MessageSet s;
			if (msgCache.TryGetValue(t, out s)) return s;
			s = new MessageSet
			{
				Awake = FindMessage(t, "Awake"),
				OnDisable = FindMessage(t, "OnDisable"),
				Start = FindMessage(t, "Start"),
				Update = FindMessage(t, "Update"),
				OnGUI = FindMessage(t, "OnGUI"),
			};
			msgCache[t] = s;
			return s;
		}
		static MessageSet Msgs(MonoBehaviour b) { return b.m_Msgs ?? (b.m_Msgs = Messages(b.GetType())); }

		internal static object Call(object target, MethodInfo m)
		{
			if (m == null) return null;
			try { return m.Invoke(target, null); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) { Report(e); }
			return null;
		}
		internal static void Report(Exception e) { Debug.LogException(e); }

		internal static void WakeComponent(Component c)
		{
			if (c.m_Destroyed) return;
			var mb = c as MonoBehaviour;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (mb != null) Call(mb, Msgs(mb).Awake);
			}
			if (c.m_Destroyed || c.m_EnableCalled || !c.m_GO.activeInHierarchy) return;
			var b = c as Behaviour;
			if (b != null && !b.m_Enabled) return;
			c.m_EnableCalled = true;
			c.EngineEnable();
		}
		static void DisableComponent(Component c)
		{
			if (!c.m_EnableCalled) return;
			c.m_EnableCalled = false;
			c.EngineDisable();
			if (c is MonoBehaviour mb) Call(mb, Msgs(mb).OnDisable);
		}
		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!b.m_Awoken || b.m_Destroyed || ReferenceEquals(b.m_GO, null)) return;
			if (b.m_Enabled)
			{
				if (CanWake(b.m_GO)) WakeComponent(b);
			}
			else DisableComponent(b);
		}
		static void BecameActive(GameObject go)
		{
			if (!CanWake(go)) return;
			foreach (var c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				WakeComponent(c);
			}
		}
		static void BecameInactive(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray()) DisableComponent(c);
		}
		internal static List<GameObject> Subtree(GameObject root)
		{
			var l = new List<GameObject>();
			Collect(root.transform, l);
			return l;
		}
		static void Collect(Transform t, List<GameObject> l)
		{
			l.Add(t.gameObject);
			foreach (var c in t.m_Children) Collect(c, l);
		}
		// Runs change (an activation or parent change) and calls OnDisable / Awake where activeInHierarchy changed.
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			var nodes = Subtree(root);
			var before = new bool[nodes.Count];
			for (int i = 0; i < nodes.Count; i++) before[i] = nodes[i].activeInHierarchy;
			change();
			for (int i = 0; i < nodes.Count; i++) if (before[i] && !nodes[i].activeInHierarchy) BecameInactive(nodes[i]);
			for (int i = 0; i < nodes.Count; i++) if (!before[i] && nodes[i].activeInHierarchy) BecameActive(nodes[i]);
		}
		internal static void WakeTree(GameObject root)
		{
			foreach (var go in Subtree(root))
				if (!go.m_Destroyed && go.activeInHierarchy) BecameActive(go);
		}
		// After a builder: Awake for every active scene object not yet woken.
		internal static void WakePass()
		{
			foreach (var go in objects.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy) BecameActive(go);
		}

		// ---------------- messages ----------------
		static readonly Dictionary<string, MethodInfo[]> sendCache = new Dictionary<string, MethodInfo[]>();
		internal static MethodInfo[] Candidates(Type t, string name)
		{
			string key = t.AssemblyQualifiedName + "|" + name;
			MethodInfo[] r;
			if (sendCache.TryGetValue(key, out r)) return r;
			var l = new List<MethodInfo>();
			for (var k = t; k != null && k != typeof(object); k = k.BaseType)
				foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) l.Add(m);
			r = l.ToArray();
			sendCache[key] = r;
			return r;
		}
		static MethodInfo Pick(MethodInfo[] cands, object value, bool hasValue)
		{
			MethodInfo noArg = null;
			foreach (var m in cands)
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) { if (noArg == null) noArg = m; continue; }
				if (!hasValue) continue;
				Type pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return m;
			}
			return noArg;
		}
		// Calls methodName (any visibility) on every MonoBehaviour of go; true if one received it.
		internal static bool SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (!Object.IsNull(go) && go.activeInHierarchy)
			{
				foreach (var c in go.m_Components.ToArray())
				{
					if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
					var m = Pick(Candidates(c.GetType(), methodName), value, hasValue);
					if (m == null) continue;
					received = true;
					try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null); }
					catch (TargetInvocationException e) { Report(e.InnerException); }
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			return received;
		}

		// ---------------- coroutines ----------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.m_GO.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		// Runs to the next yield: WaitForSeconds waits that long, anything else one frame.
		static void Advance(Coroutine co)
		{
			co.m_LastFrame = frame;
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { co.m_Done = true; return; }
			// Only WaitForSeconds is honoured here; any other yielded value, such as a nested
			// coroutine or WaitForEndOfFrame, resumes on the next frame, while Unity waits for a
			// yielded coroutine to finish before resuming.
			co.m_ResumeAt = co.m_Routine.Current is WaitForSeconds w ? time + w.m_Seconds : 0;
		}
		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || co.m_Owner.m_GO.m_Destroyed) { co.m_Done = true; continue; }
				// Unity instead stops all coroutines of a GameObject when it is deactivated, so
				// they never resume after reactivation; here they wait and carry on.
				if (!co.m_Owner.m_GO.activeInHierarchy) continue;   // paused while inactive
				if (co.m_LastFrame == frame || time + 1e-6 < co.m_ResumeAt) continue;
				Advance(co);
			}
		}

		// ---------------- destroy ----------------
		static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			var c = o as Component;
			if ((o as GameObject ?? c?.m_GO).m_IsAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (o is GameObject go) DestroyGameObject(go);
			else
			{
				DisableComponent(c);
				c.m_Destroyed = true;
				c.m_GO.m_Components.Remove(c);
			}
		}
		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			var nodes = Subtree(go);
			if (go.activeInHierarchy)
				foreach (var n in nodes) if (n.activeInHierarchy) BecameInactive(n);
			var tr = go.transform;
			if (!ReferenceEquals(tr.m_Parent, null)) tr.m_Parent.m_Children.Remove(tr);
			tr.m_Parent = null;
			foreach (var n in nodes)
			{
				n.m_Destroyed = true;
				foreach (var c in n.m_Components) c.m_Destroyed = true;
			}
		}
		internal static void Compact()
		{
			objects.RemoveAll(o => o.m_Destroyed);
			behaviours.RemoveAll(b => b.m_Destroyed);
			coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);
		}

		// ---------------- find ----------------
		internal static GameObject FindGameObject(string name, bool includeInactive)
		{
			if (string.IsNullOrEmpty(name)) return null;
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			string rest = slash < 0 ? null : name.Substring(slash + 1);
			foreach (var go in objects.ToArray())
			{
				if (go.m_Destroyed || go.name != first) continue;
				if (rest == null)
				{
					if (includeInactive || go.activeInHierarchy) return go;
					continue;
				}
				var t = go.transform.Find(rest);
				if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
			}
			return null;
		}
		internal static List<GameObject> Roots(bool includeKept)
		{
			var l = new List<GameObject>();
			foreach (var go in objects)
				if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null) && (includeKept || !go.m_DontDestroy)) l.Add(go);
			return l;
		}

		// ---------------- scenes and builders ----------------
		internal static void RunBuilder(Action build, bool asAsset)
		{
			if (asAsset) assetDepth++; else deferDepth++;
			try { build(); }
			catch (Exception e) { Report(e); }
			finally { if (asAsset) assetDepth--; else deferDepth--; }
			if (deferDepth == 0 && assetDepth == 0)
			{
				foreach (var go in built.ToArray())
					if (!go.m_Destroyed)
						foreach (var c in go.m_Components.ToArray()) Cloner.Normalize(c);
				built.Clear();
			}
		}
		internal static void LoadSceneNow(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			foreach (var go in Roots(false)) DestroyGameObject(go);
			Compact();
			activeScene = name;
			RunBuilder(build, false);
			if (deferDepth == 0) WakePass();
		}

		// ---------------- frame ----------------
		static void Bind(MonoBehaviour b)
		{
			if (b.m_Bound) return;
			b.m_Bound = true;
			var s = Msgs(b);
			if (s.Update != null) b.m_Update = (Action)s.Update.CreateDelegate(typeof(Action), b);
			if (s.OnGUI != null) b.m_OnGUI = (Action)s.OnGUI.CreateDelegate(typeof(Action), b);
		}
		static bool Runs(MonoBehaviour b) { return !b.m_Destroyed && b.m_Started && b.m_EnableCalled && b.m_Enabled && b.m_GO.activeInHierarchy; }
		static void RunStarts()
		{
			for (int pass = 0; pass < 20; pass++)
			{
				bool any = false;
				foreach (var b in behaviours.ToArray())
				{
					if (b.m_Destroyed || b.m_Started || !b.m_Awoken || !b.m_EnableCalled || !b.m_Enabled || !b.m_GO.activeInHierarchy) continue;
					b.m_Started = true;
					any = true;
					Bind(b);
					// The return value is dropped, so a Start declared as IEnumerator only creates
					// its enumerator and its body never runs, unlike Unity, which runs such a
					// Start as a coroutine.
					Call(b, Msgs(b).Start);
				}
				if (!any) break;
			}
		}
		static void RunPhase(bool gui)
		{
			foreach (var b in behaviours.ToArray())
			{
				if (!Runs(b)) continue;
				Action a = gui ? b.m_OnGUI : b.m_Update;
				if (a == null) continue;
				try { a(); }
				catch (Exception e) { Report(e); }
			}
		}
		internal static void Step(float dt)
		{
			frame++;
			deltaTime = dt;
			time += dt;
			RunStarts();
			RunPhase(false);
			RunCoroutines();
			UI.GridLayoutGroup.LayoutAll();
			// OnGUI runs exactly once per frame here, while Unity may call it several times a
			// frame, once per GUI event.
			RunPhase(true);
			var due = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (var o in due) DestroyNow(o);
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadSceneNow(s);
			}
			Input.EndFrame();
			Compact();
		}

		internal static void ResetAll()
		{
			foreach (var go in objects) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
			foreach (var go in assets) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
			foreach (var kv in resources) kv.Value.m_Destroyed = true;
			objects.Clear(); assets.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); built.Clear();
			scenes.Clear(); resources.Clear();
			deferDepth = 0; assetDepth = 0; frame = 0;
			time = 0; deltaTime = 0;
			pendingScene = null; activeScene = "";
		}
	}
}
