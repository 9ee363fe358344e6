// Stand-in for the Unity engine: Instantiate's deep copy and the serialization rules it follows.
// User scripts: public or [SerializeField] fields of serializable types are copied ([Serializable] classes,
// arrays and lists of them recursively, null ones become empty as Unity's serializer makes them); other
// fields keep their initializer values. The engine's own components are copied whole. References to objects
// inside the copied hierarchy are re-pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const int MaxDepth = 7;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static bool IsEngineType(Type t) { return t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine.")); }
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface) return false;
			if (IsEngineType(t)) return t.IsValueType || IsMarkedSerializable(t);
			if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
			return IsMarkedSerializable(t);
		}
		static bool IsMarkedSerializable(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0; }
		static bool IsElement(Type e) { return !e.IsArray && !IsList(e) && IsSerializableType(e); }
		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializableType(f.FieldType);
		}
		static bool IsUserClass(Type t)
		{
			return t.IsClass && !IsEngineType(t) && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && IsSerializableType(t);
		}

		// ---------------- copying ----------------
		internal static object CopySerialized(object v, Type ft, Func<Object, Object> remap, int depth)
		{
			if (typeof(Object).IsAssignableFrom(ft))
			{
				var o = v as Object;
				return Object.IsNull(o) ? null : remap(o);
			}
			if (v == null) return DefaultFor(ft, depth);
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return v;
			if (v is Object o2) return remap(o2);
			if (v is IEngineCloneable ec) return ec.CloneFor(remap);
			if (t.IsArray)
			{
				var et = t.GetElementType();
				var a = (Array)v;
				var r = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopySerialized(a.GetValue(i), et, remap, depth + 1), i);
				return r;
			}
			if (IsList(t))
			{
				var et = t.GetGenericArguments()[0];
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(CopySerialized(e, et, remap, depth + 1));
				return l;
			}
			if (IsEngineType(t)) return v;
			if (depth > MaxDepth) return null;
			object copy = Activator.CreateInstance(t, true);
			CopyFields(v, copy, typeof(object), remap, depth + 1);
			return copy;
		}
		internal static object DefaultFor(Type ft, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (IsList(ft)) return Activator.CreateInstance(ft);
			if (typeof(Object).IsAssignableFrom(ft) || ft.IsValueType) return null;
			if (depth >= MaxDepth || !IsSerializableType(ft) || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			var inst = Activator.CreateInstance(ft, true);
			if (IsUserClass(ft)) NormalizeObject(inst, depth + 1);
			return inst;
		}
		static object CopyEngineValue(object v, Func<Object, Object> remap)
		{
			if (v == null) return null;
			if (v is Object o) return remap(o);
			if (v is IEngineCloneable ec) return ec.CloneFor(remap);
			var t = v.GetType();
			if (t.IsArray)
			{
				var a = (Array)v;
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyEngineValue(a.GetValue(i), remap), i);
				return r;
			}
			if (IsList(t))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(CopyEngineValue(e, remap));
				return l;
			}
			return v;
		}
		// Copies fields of src into dst for each class level below stop: engine levels whole, user levels by
		// the serialization rules.
		internal static void CopyFields(object src, object dst, Type stop, Func<Object, Object> remap, int depth)
		{
			for (var k = src.GetType(); k != null && k != stop && k != typeof(object) && k != typeof(Object); k = k.BaseType)
			{
				bool engine = IsEngineType(k);
				foreach (var f in k.GetFields(Fields))
				{
					if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) continue;
					if (engine)
					{
						if (f.IsInitOnly) continue;
						f.SetValue(dst, CopyEngineValue(f.GetValue(src), remap));
					}
					else if (IsSerializedField(f))
						f.SetValue(dst, CopySerialized(f.GetValue(src), f.FieldType, remap, depth));
				}
			}
		}

		// Fills null serialized fields of a user script as Unity's serializer would (after a builder).
		internal static void Normalize(Component c)
		{
			if (c == null || IsEngineType(c.GetType())) return;
			NormalizeObject(c, 0);
		}
		static void NormalizeObject(object obj, int depth)
		{
			for (var k = obj.GetType(); k != null && k != typeof(object) && !IsEngineType(k); k = k.BaseType)
			{
				foreach (var f in k.GetFields(Fields))
				{
					if (!IsSerializedField(f)) continue;
					var v = f.GetValue(obj);
					if (v == null) { f.SetValue(obj, DefaultFor(f.FieldType, depth)); continue; }
					NormalizeValue(v, depth);
				}
			}
		}
		static void NormalizeValue(object v, int depth)
		{
			if (depth >= MaxDepth || v == null) return;
			var t = v.GetType();
			if (t.IsArray || IsList(t))
			{
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var l = (IList)v;
				for (int i = 0; i < l.Count; i++)
				{
					if (l[i] == null) { var d = DefaultFor(et, depth + 1); if (d != null) l[i] = d; }
					else NormalizeValue(l[i], depth + 1);
				}
				return;
			}
			if (IsUserClass(t)) NormalizeObject(v, depth + 1);
		}

		// ---------------- Instantiate ----------------
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// The cast means only a GameObject can be cloned: a Component original throws
			// InvalidCastException here, whereas Unity's Instantiate accepts a component, clones
			// its whole GameObject and returns the matching component on the copy.
			var src = (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = Create(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			Func<Object, Object> remap = o => { object n; return map.TryGetValue(o, out n) ? (Object)n : o; };
			foreach (var p in pairs) CopyFields(p.Key, p.Value, typeof(Component), remap, 0);
			Transform st = src.transform, rt = root.transform;
			if (!ReferenceEquals(parent, null))
			{
				rt.SetParentRaw(parent, false);
				if (worldStays && !hasPose)
				{
					rt.position = st.position;
					rt.rotation = st.rotation;
				}
			}
			else
			{
				rt.m_LocalPosition = st.position;
				rt.m_LocalRotation = st.rotation;
			}
			if (hasPose)
			{
				rt.position = pos;
				rt.rotation = rot;
			}
			if (Engine.CanWake(root)) Engine.WakeTree(root);
			return root;
		}
		static GameObject Create(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(src.name, src.transform.GetType(), true);
			g.tag = src.tag;
			g.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, g.transform));
			if (!ReferenceEquals(parent, null))
			{
				g.transform.m_Parent = parent;
				parent.m_Children.Add(g.transform);
			}
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var nc = g.AddComponentInternal(c.GetType(), false);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (var ch in src.transform.m_Children.ToArray())
				if (!ch.m_Destroyed) Create(ch.gameObject, g.transform, map, pairs);
			return g;
		}
	}
}
