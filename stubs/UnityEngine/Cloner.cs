// Stand-in for the Unity engine (headless host, not Unity): Instantiate's copy of serialized fields and
// AddComponent's default values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	static class Cloner {
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> plainCache = new Dictionary<Type, bool>();

		// The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized],
		// of a type Unity can serialize.
		internal static FieldInfo[] Fields(Type type) {
			if (fieldCache.TryGetValue(type, out var cached)) return cached;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (Serializable(f.FieldType)) list.Add(f);
				}
			}
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !IsCollection(t.GetElementType()) && Serializable(t.GetElementType());
			if (t.IsGenericType) {
				return t.GetGenericTypeDefinition() == typeof(List<>) && !IsCollection(t.GetGenericArguments()[0]) && Serializable(t.GetGenericArguments()[0]);
			}
			return t.Assembly != typeof(object).Assembly && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}
		static bool IsCollection(Type t) {
			return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
		}

		static bool Plain(Type t) {
			if (plainCache.TryGetValue(t, out bool plain)) return plain;
			plain = true;
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) plain = false;
			}
			return plainCache[t] = plain;
		}

		static object Copy(object value, Dictionary<Object, Object> map) {
			// A null field stays null in the copy. Unity's serializer does not keep null for
			// serializable classes, arrays or lists, so after Unity's Instantiate such a field
			// holds a new empty instance.
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (value is Array array) {
				var result = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; ++i) result.SetValue(Copy(array.GetValue(i), map), i);
				return result;
			}
			if (value is IList list) {
				var result = (IList)Activator.CreateInstance(t);
				foreach (var item in list) result.Add(Copy(item, map));
				return result;
			}
			if (t.IsValueType && Plain(t)) return value;
			// A boxed struct from GetValue is already a copy; a class gets a fresh instance.
			object copy = t.IsValueType ? value : Activator.CreateInstance(t, true);
			CopyFields(value, copy, map);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			foreach (var f in Fields(from.GetType())) {
				f.SetValue(to, Copy(f.GetValue(from), map));
			}
		}

		// AddComponent: serializable classes are created, arrays and lists empty, strings empty.
		internal static void FillDefaults(object target) {
			foreach (var f in Fields(target.GetType())) {
				Type t = f.FieldType;
				if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(target) != null) continue;
				if (t == typeof(string)) {
					f.SetValue(target, "");
				} else if (t.IsArray) {
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				} else {
					object value = Activator.CreateInstance(t, true);
					if (!(value is IList) && t != target.GetType()) FillDefaults(value);
					f.SetValue(target, value);
				}
			}
		}

		internal static Object Instantiate(Object original) {
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			EngineHost.buildDepth++;
			GameObject copy;
			try {
				copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map) {
					if (pair.Key is Component from) CopyFields(from, pair.Value, map);
				}
			} finally {
				EngineHost.buildDepth--;
			}
			EngineHost.BringToLife(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name) { layer = source.layer };
			go.activeSelfFlag = source.activeSelfFlag;
			go.activeInHierarchyFlag = source.activeSelfFlag && (parent == null || parent.gameObject.activeInHierarchyFlag);
			map[source] = go;
			if (source.transform is RectTransform) go.transform.MakeRect();
			map[source.transform] = go.transform;
			if (parent != null) {
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			for (int i = 1; i < source.components.Count; ++i) {
				var component = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
				go.Attach(component);
				map[source.components[i]] = component;
			}
			foreach (var child in source.transform.children) {
				CloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}
	}
}
