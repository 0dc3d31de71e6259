// Stand-in for the Unity engine (headless host, not Unity): objects, game objects, components, behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		internal bool keptOnLoad;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// Unity's null: a destroyed object compares equal to null and converts to false.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>
		/// Compares references only, so a destroyed object's Equals(null) is false here, while
		/// Unity's Equals applies the same destroyed-equals-null rule as the == operator.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Gives the bare name, while Unity appends the type in parentheses, for example "Player
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Instantiate(original);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var copy = (T)Cloner.Instantiate(original);
			Transform t = copy is GameObject go ? go.transform : ((Component)(Object)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (obj) EngineHost.QueueDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) {
			if (obj) EngineHost.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool activeInHierarchyFlag = true;
		internal bool isPrefab;
		internal bool live;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			EngineHost.Created(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeInHierarchyFlag; } }

		public void SetActive(bool value) {
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Transform p = transform.parent;
			EngineHost.UpdateActivity(this, value && (p == null || p.gameObject.activeInHierarchyFlag));
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(req.type) == null) AddComponent(req.type);
			}
			if (type == typeof(RectTransform)) {
				return transform.MakeRect();
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Cloner.FillDefaults(c);
			Attach(c);
			EngineHost.Added(c);
			return c;
		}
		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() {
			foreach (var c in components) {
				if (c is T t) return t;
			}
			return default(T);
		}
		public Component GetComponent(Type type) {
			foreach (var c in components) {
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() {
			var list = new List<T>();
			foreach (var c in components) {
				if (c is T t) list.Add(t);
			}
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() {
			var all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchyFlag) return;
			foreach (var c in go.components) {
				if (c is T t) list.Add(t);
			}
			foreach (var child in go.transform.children) {
				Collect(child.gameObject, includeInactive, list);
			}
		}
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				if (!t.gameObject.activeInHierarchyFlag) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public static GameObject Find(string name) {
			return EngineHost.FindActive(name);
		}
	}

	public class Component : Object {
		internal GameObject owner;
		internal int sequence = EngineHost.NextSequence();
		internal bool registered;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}
		public Transform transform { get { return owner.transform; } }
		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component {
		[SerializeField] bool enabledFlag = true;
		internal bool awoken, started, enabledAndActive;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				EngineHost.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && owner.activeInHierarchyFlag; } }
		internal virtual void OnEngineEnable() { }
	}

	public class MonoBehaviour : Behaviour {
		internal Messages messages;
		internal int order;
		internal Action updateCall, fixedUpdateCall;

		public void Invoke(string methodName, float time) {
			EngineHost.AddInvoke(this, methodName, Time.time + time);
		}
		public void CancelInvoke() { EngineHost.CancelInvokes(this); }

		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine(this, routine);
			EngineHost.coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(Coroutine routine) {
			if (routine != null) routine.done = true;
		}
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		internal int lastStepFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}
		internal void Step() {
			lastStepFrame = Time.frameCount;
			try {
				if (!routine.MoveNext()) done = true;
			} catch (Exception e) {
				done = true;
				Debug.LogException(e);
			}
		}
	}

	public class ScriptableObject : Object {
		/// <summary>
		/// Only runs the constructor; Unity's CreateInstance also calls Awake and OnEnable on the
		/// new object.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The tooltip text is dropped, while Unity keeps it in the attribute's tooltip field; the same
	/// holds for min and max in RangeAttribute below.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
