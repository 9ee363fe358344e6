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
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly List<GameObject> built = new List<GameObject>();       // objects made while a builder runs
		internal static int deferDepth, assetDepth, frame;
		internal static double time, unscaledTime, realtime, sceneLoadTime;
		internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;
		internal static string pendingScene;
		internal static string activeScene = "";
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static bool inFrame;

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
			public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnGUI, OnDestroy;
		}
		static readonly Dictionary<Type, MessageSet> msgCache = new Dictionary<Type, MessageSet>();

		internal static MethodInfo FindMessage(Type t, string name, Type stop)
		{
			for (var k = t; k != null && k != stop && k != typeof(object); k = k.BaseType)
			{
				var m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}
		internal static MessageSet Messages(Type t)
		{
			MessageSet s;
			if (msgCache.TryGetValue(t, out s)) return s;
			Type stop = typeof(ScriptableObject).IsAssignableFrom(t) ? typeof(ScriptableObject) : typeof(MonoBehaviour);
			s = new MessageSet
			{
				Awake = FindMessage(t, "Awake", stop),
				OnEnable = FindMessage(t, "OnEnable", stop),
				OnDisable = FindMessage(t, "OnDisable", stop),
				Start = FindMessage(t, "Start", stop),
				Update = FindMessage(t, "Update", stop),
				LateUpdate = FindMessage(t, "LateUpdate", stop),
				OnGUI = FindMessage(t, "OnGUI", stop),
				OnDestroy = FindMessage(t, "OnDestroy", stop),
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

		internal static void CallScriptableMessages(ScriptableObject so)
		{
			var s = Messages(so.GetType());
			Call(so, s.Awake);
			Call(so, s.OnEnable);
		}

		internal static void WakeComponent(Component c)
		{
			if (c.m_Destroyed) return;
			var mb = c as MonoBehaviour;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				c.EngineAwake();
				if (mb != null) Call(mb, Msgs(mb).Awake);
			}
			if (c.m_Destroyed || c.m_EnableCalled || !c.m_GO.activeInHierarchy) return;
			var b = c as Behaviour;
			if (b != null && !b.m_Enabled) return;
			c.m_EnableCalled = true;
			c.EngineEnable();
			if (mb != null) Call(mb, Msgs(mb).OnEnable);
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
		// Runs change (an activation or parent change) and calls OnDisable / Awake+OnEnable where
		// activeInHierarchy changed.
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
		// After a builder: Awake/OnEnable for every active scene object not yet woken.
		internal static void WakePass()
		{
			foreach (var go in objects.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy) BecameActive(go);
		}

		// ---------------- messages ----------------
		static readonly Dictionary<string, MethodInfo[]> sendCache = new Dictionary<string, MethodInfo[]>();
		static MethodInfo[] Candidates(Type t, string name)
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
		internal static MethodInfo FindCoroutineMethod(Type t, string name, bool hasValue)
		{
			foreach (var m in Candidates(t, name))
				if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && (m.GetParameters().Length == 1) == hasValue) return m;
			foreach (var m in Candidates(t, name))
				if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return m;
			return null;
		}
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.m_GO.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		static void Advance(Coroutine co)
		{
			co.m_LastFrame = frame;
			co.m_ResumeAt = double.NegativeInfinity;
			co.m_WaitFor = null;
			co.m_Custom = null;
			co.m_EndOfFrame = false;
			while (!co.m_Done)
			{
				var top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.m_Done = true; return; }
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w) { co.m_ResumeAt = time + w.m_Seconds; co.m_Realtime = false; return; }
				if (y is WaitForEndOfFrame) { co.m_EndOfFrame = true; return; }
				if (y is Coroutine c) { co.m_WaitFor = c; return; }
				if (y is CustomYieldInstruction cy) { if (cy.keepWaiting) co.m_Custom = cy; return; }
				if (y is IEnumerator inner) { co.m_Stack.Push(inner); continue; }
				return; // null, a number, anything else: next frame
			}
		}
		static bool Ready(Coroutine co)
		{
			if (co.m_LastFrame == frame) return false;
			if (co.m_WaitFor != null && !co.m_WaitFor.m_Done) return false;
			if (co.m_Custom != null && co.m_Custom.keepWaiting) return false;
			if (time + 1e-6 < co.m_ResumeAt) return false;
			return true;
		}
		static bool OwnerGone(Coroutine co) { return co.m_Owner.m_Destroyed || co.m_Owner.m_GO.m_Destroyed; }
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (OwnerGone(co)) { co.m_Done = true; continue; }
				if (!co.m_Owner.m_GO.activeInHierarchy) continue;   // paused while inactive
				if (co.m_EndOfFrame != endOfFrame) continue;
				if (endOfFrame) { co.m_LastFrame = frame - 1; }
				if (!Ready(co)) continue;
				Advance(co);
			}
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var co in coroutines) if (co.m_Owner == (object)owner && match(co)) co.m_Done = true;
		}
		internal static bool HasCoroutine(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var co in coroutines) if (!co.m_Done && co.m_Owner == (object)owner && match(co)) return true;
			return false;
		}
		internal static void StartInvoke(MonoBehaviour owner, string methodName, float delay, float repeat)
		{
			MethodInfo m = null;
			foreach (var k in Candidates(owner.GetType(), methodName)) if (k.GetParameters().Length == 0) { m = k; break; }
			if (m == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called."); return; }
			var co = new Coroutine { m_Owner = owner, m_MethodName = methodName, m_IsInvoke = true };
			co.m_Root = InvokeRoutine(owner, m, delay, repeat);
			co.m_Stack.Push(co.m_Root);
			coroutines.Add(co);
			Advance(co);
		}
		static IEnumerator InvokeRoutine(MonoBehaviour owner, MethodInfo m, float delay, float repeat)
		{
			yield return new WaitForSeconds(delay);
			while (true)
			{
				Call(owner, m);
				if (repeat < 0) yield break;
				yield return new WaitForSeconds(repeat);
			}
		}

		// ---------------- destroy ----------------
		internal static void QueueDestroy(Object o, float t)
		{
			foreach (var kv in pendingDestroy) if (ReferenceEquals(kv.Key, o) && kv.Value <= time + t) return;
			pendingDestroy.Add(new KeyValuePair<Object, double>(o, time + t));
		}
		static bool IsAssetObject(Object o)
		{
			if (o is GameObject go) return go.m_IsAsset;
			if (o is Component c && !ReferenceEquals(c.m_GO, null)) return c.m_GO.m_IsAsset;
			return false;
		}
		internal static void DestroyNow(Object o, bool allowAssets)
		{
			if (Object.IsNull(o)) return;
			if (IsAssetObject(o) && !allowAssets)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (o is GameObject go) DestroyGameObject(go);
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (o is Component c) DestroyComponent(c);
			else o.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			DisableComponent(c);
			if (c.m_Awoken)
			{
				c.EngineDestroy();
				if (c is MonoBehaviour mb) Call(mb, Msgs(mb).OnDestroy);
			}
			c.m_Destroyed = true;
			c.m_GO.m_Components.Remove(c);
		}
		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			var nodes = Subtree(go);
			if (go.activeInHierarchy)
				foreach (var n in nodes) if (n.activeInHierarchy) BecameInactive(n);
			foreach (var n in nodes)
			{
				foreach (var c in n.m_Components.ToArray())
				{
					if (c.m_Awoken)
					{
						c.EngineDestroy();
						if (c is MonoBehaviour mb) Call(mb, Msgs(mb).OnDestroy);
					}
				}
			}
			var tr = go.transform;
			if (!ReferenceEquals(tr.m_Parent, null)) tr.m_Parent.m_Children.Remove(tr);
			tr.m_Parent = null;
			foreach (var n in nodes)
			{
				n.m_Destroyed = true;
				foreach (var c in n.m_Components) c.m_Destroyed = true;
			}
		}
		static void ProcessDestroys()
		{
			if (pendingDestroy.Count == 0) return;
			var due = new List<Object>();
			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				if (pendingDestroy[i].Value <= time + 1e-6)
				{
					due.Add(pendingDestroy[i].Key);
					pendingDestroy.RemoveAt(i--);
				}
			}
			foreach (var o in due) DestroyNow(o, false);
		}
		internal static void Compact()
		{
			objects.RemoveAll(o => o.m_Destroyed);
			behaviours.RemoveAll(b => b.m_Destroyed);
			coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);
		}

		// ---------------- find ----------------
		internal static IEnumerable<Object> FindObjects(Type type, bool activeOnly)
		{
			foreach (var go in objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (var c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		internal static GameObject FindGameObject(string name, bool includeInactive)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rootOnly = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (var go in objects.ToArray())
			{
				if (go.m_Destroyed || go.name != first) continue;
				if (rootOnly && !ReferenceEquals(go.transform.m_Parent, null)) continue;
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
		internal static int RootIndex(GameObject go) { return Roots(true).IndexOf(go); }

		// ---------------- scenes and builders ----------------
		internal static void RunBuilder(Action build, bool asAsset)
		{
			if (asAsset) assetDepth++; else deferDepth++;
			int mark = built.Count;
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
			sceneLoadTime = time;
			RunBuilder(build, false);
			if (deferDepth == 0) WakePass();
			SceneManagement.SceneManager.RaiseLoaded();
		}

		// ---------------- frame ----------------
		static void Bind(MonoBehaviour b)
		{
			if (b.m_Bound) return;
			b.m_Bound = true;
			var s = Msgs(b);
			if (s.Update != null) b.m_Update = (Action)s.Update.CreateDelegate(typeof(Action), b);
			if (s.LateUpdate != null) b.m_LateUpdate = (Action)s.LateUpdate.CreateDelegate(typeof(Action), b);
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
					object r = Call(b, Msgs(b).Start);
					if (r is IEnumerator e) StartCoroutine(b, e, "Start");
				}
				if (!any) break;
			}
		}
		static void RunPhase(int which)
		{
			foreach (var b in behaviours.ToArray())
			{
				if (!Runs(b)) continue;
				Action a = which == 0 ? b.m_Update : which == 1 ? b.m_LateUpdate : b.m_OnGUI;
				if (a == null) continue;
				try { a(); }
				catch (Exception e) { Report(e); }
			}
		}
		internal static void Step(float dt)
		{
			inFrame = true;
			try
			{
				frame++;
				unscaledDeltaTime = dt;
				deltaTime = dt * timeScale;
				time += deltaTime;
				unscaledTime += dt;
				realtime += dt;
				RunStarts();
				RunPhase(0);
				RunCoroutines(false);
				RunPhase(1);
				UI.LayoutGroup.LayoutAll();
				RunPhase(2);
				RunCoroutines(true);
				ProcessDestroys();
				if (pendingScene != null)
				{
					string s = pendingScene;
					pendingScene = null;
					LoadSceneNow(s);
				}
				Input.EndFrame();
				Compact();
			}
			finally { inFrame = false; }
		}

		internal static void ResetAll()
		{
			foreach (var go in objects) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
			foreach (var go in assets) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
			foreach (var kv in resources) kv.Value.m_Destroyed = true;
			objects.Clear(); assets.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); built.Clear();
			scenes.Clear(); sceneOrder.Clear(); resources.Clear();
			deferDepth = 0; assetDepth = 0; frame = 0;
			time = 0; unscaledTime = 0; realtime = 0; sceneLoadTime = 0;
			deltaTime = 0; unscaledDeltaTime = 0; timeScale = 1f;
			pendingScene = null; activeScene = "";
		}
	}
}
