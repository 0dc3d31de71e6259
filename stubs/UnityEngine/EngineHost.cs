// Stand-in for the Unity engine (headless host, not Unity): the player loop, messages, scenes and the
// settings a Unity project keeps (build scenes, layers, script execution order). The host program
// registers the scenes and calls Step once per frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	sealed class Messages {
		/// <summary>
		/// Only these messages are looked up and sent. Unity also sends LateUpdate, collision
		/// messages and others, which no script receives here.
		/// </summary>
		internal MethodInfo Awake, Start, Update, FixedUpdate, OnEnable, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerExit, OnApplicationFocus, OnRenderImage;
	}

	public static class EngineHost {
		static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
		public static readonly string[] LayerNames = new string[32];

		internal static int buildDepth;
		static int sequence;
		static int? pendingScene;
		internal static int activeScene = -1;

		static List<GameObject> allObjects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Component> ticking = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<Action> posted = new List<Action>();

		public static bool QuitRequested { get; internal set; }

		// Unity's build settings: one builder per build index.
		public static void RegisterScene(int buildIndex, Action build) { sceneBuilders[buildIndex] = build; }
		// Unity's Script Execution Order: lower runs first, equal in creation order.
		public static void SetExecutionOrder(Type type, int order) { executionOrder[type] = order; }

		// A prefab is a GameObject kept outside the scene: no message reaches it, Instantiate makes live copies.
		public static GameObject MakePrefab(GameObject go) {
			go.isPrefab = true;
			return go;
		}

		// Loads a scene at once (the start of the program).
		public static void LoadScene(int buildIndex) {
			pendingScene = null;
			LoadNow(buildIndex);
		}

		// Destroys everything, DontDestroyOnLoad objects too, and starts time again at frame 0.
		public static void Reset() {
			foreach (var go in allObjects.ToArray()) {
				if (go.transform.parent == null) DestroyNow(go);
			}
			allObjects.Clear();
			behaviours.Clear();
			colliders.Clear();
			ticking.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			posted.Clear();
			pendingScene = null;
			activeScene = -1;
			QuitRequested = false;
			Time.frameCount = 0;
			Input.Clear();
			Physics.Clear();
			Random.Reset();
			AudioListener.pause = false;
		}

		// The event system's part: UI events the host posts are handled in the next frame, before the
		// scripts' updates (Unity's EventSystem runs first in the frame).
		public static void Post(Action uiEvent) { posted.Add(uiEvent); }

		public static void SendApplicationFocus(bool focus) {
			foreach (var b in behaviours.ToArray()) {
				if (b.enabledAndActive) Call(b, b.messages.OnApplicationFocus, focus);
			}
		}

		// One frame of Unity's player loop.
		public static void Step() {
			Time.frameCount++;
			Input.NextFrame();
			Compact();

			foreach (var b in behaviours.ToArray()) {
				if (!b.destroyed && !b.started && b.enabledAndActive) {
					b.started = true;
					Call(b, b.messages.Start);
				}
			}
			// Objects created or enabled from here on wait for the next frame.
			var frame = behaviours.FindAll(b => b.started && b.enabledAndActive);
			foreach (var b in frame) {
				// FixedUpdate runs exactly once per frame here, followed by one physics step.
				// Unity runs it zero or more times per frame, as its fixed timestep requires.
				if (b.fixedUpdateCall != null && b.enabledAndActive) Run(b.fixedUpdateCall);
			}
			Physics.Simulate();
			foreach (var uiEvent in posted.ToArray()) Run(uiEvent);
			posted.Clear();
			foreach (var b in frame) {
				if (b.updateCall != null && b.enabledAndActive) Run(b.updateCall);
			}

			foreach (var inv in invokes.ToArray()) {
				if (inv.time > Time.time) continue;
				invokes.Remove(inv);
				if (inv.owner.destroyed) continue;
				Call(inv.owner, inv.owner.GetType().GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null));
			}
			foreach (var co in coroutines.ToArray()) {
				if (co.done || co.owner.destroyed) {
					coroutines.Remove(co);
				} else if (co.lastStepFrame < Time.frameCount && co.owner.gameObject.activeInHierarchyFlag) {
					co.Step();
				}
			}
			foreach (var c in ticking.ToArray()) {
				if (!c.destroyed && c.gameObject.activeInHierarchyFlag) ((ITicking)c).Tick();
			}

			foreach (var d in destroyQueue.ToArray()) {
				if (d.time > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.target);
			}
			if (pendingScene.HasValue) {
				int index = pendingScene.Value;
				pendingScene = null;
				LoadNow(index);
			}
		}

		internal static void RequestLoad(int buildIndex) { pendingScene = buildIndex; }

		static void LoadNow(int buildIndex) {
			foreach (var go in allObjects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			}
			Compact();
			activeScene = buildIndex;
			Console.WriteLine("[Scene] " + buildIndex);
			int first = allObjects.Count;
			buildDepth++;
			try {
				sceneBuilders[buildIndex]();
			} finally {
				buildDepth--;
			}
			foreach (var go in allObjects.GetRange(first, allObjects.Count - first)) {
				if (go.transform.parent == null) BringToLife(go);
			}
			SceneManager.RaiseSceneLoaded();
		}

		static void Compact() {
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			ticking.RemoveAll(c => c.destroyed);
			if (allObjects.Count > 64) allObjects.RemoveAll(go => go.destroyed);
		}

		internal static void Created(GameObject go) {
			allObjects.Add(go);
			go.live = buildDepth == 0;
		}

		internal static int NextSequence() { return ++sequence; }

		internal static void Added(Component c) {
			if (c.gameObject.live && c.gameObject.activeInHierarchyFlag) Activate(c);
		}

		internal static GameObject FindActive(string name) {
			foreach (var go in allObjects) {
				if (go.live && !go.destroyed && go.activeInHierarchyFlag && go.name == name) return go;
			}
			return null;
		}

		// A scene object comes to life: Awake and OnEnable for the active parts, depth first.
		internal static void BringToLife(GameObject go) {
			// Awake and OnEnable run in hierarchy and component order. The order given to
			// SetExecutionOrder only sorts Start and the updates, while Unity's Script Execution
			// Order also orders Awake and OnEnable when a scene loads.
			if (go.isPrefab || buildDepth > 0) return;
			go.live = true;
			if (go.activeInHierarchyFlag) {
				foreach (var c in go.components.ToArray()) Activate(c);
			}
			foreach (var child in go.transform.children.ToArray()) BringToLife(child.gameObject);
		}

		static void Activate(Component c) {
			if (c.destroyed) return;
			if (!c.registered) {
				c.registered = true;
				Register(c);
			}
			if (c is Behaviour b) {
				if (!b.awoken) {
					b.awoken = true;
					if (b is MonoBehaviour mb) Call(mb, mb.messages.Awake);
				}
				if (b.enabled && !b.enabledAndActive && b.gameObject.activeInHierarchyFlag) {
					b.enabledAndActive = true;
					b.OnEngineEnable();
					if (b is MonoBehaviour mb) Call(mb, mb.messages.OnEnable);
				}
			}
		}

		static void Deactivate(Component c) {
			if (c is Behaviour b && b.enabledAndActive) {
				b.enabledAndActive = false;
				if (b is MonoBehaviour mb) Call(mb, mb.messages.OnDisable);
			}
		}

		static void Register(Component c) {
			if (c is MonoBehaviour mb) {
				mb.messages = MessagesOf(mb.GetType());
				if (mb.messages.Update != null) mb.updateCall = (Action)Delegate.CreateDelegate(typeof(Action), mb, mb.messages.Update);
				if (mb.messages.FixedUpdate != null) mb.fixedUpdateCall = (Action)Delegate.CreateDelegate(typeof(Action), mb, mb.messages.FixedUpdate);
				executionOrder.TryGetValue(mb.GetType(), out int order);
				mb.order = order;
				int i = behaviours.Count;
				while (i > 0 && behaviours[i - 1].order > order) --i;
				behaviours.Insert(i, mb);
			}
			if (c is Collider col) colliders.Add(col);
			if (c is ITicking) ticking.Add(c);
		}

		internal static void UpdateActivity(GameObject go, bool active) {
			if (go.activeInHierarchyFlag == active) return;
			go.activeInHierarchyFlag = active;
			if (go.live) {
				foreach (var c in go.components.ToArray()) {
					if (active) Activate(c); else Deactivate(c);
				}
				// Deactivating an object stops its coroutines; disabling a script does not.
				if (!active) {
					foreach (var co in coroutines) {
						if (co.owner.gameObject == go) co.done = true;
					}
				}
			}
			foreach (var child in go.transform.children.ToArray()) {
				UpdateActivity(child.gameObject, active && child.gameObject.activeSelfFlag);
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			if (!b.gameObject.live || !b.gameObject.activeInHierarchyFlag) return;
			if (b.enabled) Activate(b); else Deactivate(b);
		}

		internal static void QueueDestroy(Object target, float time) { destroyQueue.Add((target, time)); }

		internal static void DestroyNow(Object target) {
			if (target.destroyed) return;
			if (target is GameObject go) {
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				DestroyTree(go);
			} else if (target is Component c && !(c is Transform)) {
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			} else {
				// A Transform ends up here too and is only flagged as destroyed. Unity refuses to
				// destroy a Transform and logs an error instead.
				target.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go) {
			foreach (var c in go.components.ToArray()) DestroyComponent(c);
			foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			go.destroyed = true;
		}

		static void DestroyComponent(Component c) {
			Deactivate(c);
			if (c is MonoBehaviour mb && mb.awoken) Call(mb, mb.messages.OnDestroy);
			c.destroyed = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, time)); }
		internal static void CancelInvokes(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == owner); }

		internal static void SendTrigger(Collider self, Collider other, bool enter) {
			foreach (var c in self.gameObject.components.ToArray()) {
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, enter ? mb.messages.OnTriggerEnter : mb.messages.OnTriggerExit, other);
			}
		}

		internal static void SendRenderImage(GameObject camera, RenderTexture source, RenderTexture destination) {
			foreach (var c in camera.components.ToArray()) {
				if (c is MonoBehaviour mb && mb.enabledAndActive) Call(mb, mb.messages.OnRenderImage, source, destination);
			}
		}

		static Messages MessagesOf(Type type) {
			if (messageCache.TryGetValue(type, out var m)) return m;
			m = new Messages {
				Awake = Find(type, "Awake"), Start = Find(type, "Start"), Update = Find(type, "Update"), FixedUpdate = Find(type, "FixedUpdate"),
				OnEnable = Find(type, "OnEnable"), OnDisable = Find(type, "OnDisable"), OnDestroy = Find(type, "OnDestroy"),
				OnTriggerEnter = Find(type, "OnTriggerEnter", typeof(Collider)), OnTriggerExit = Find(type, "OnTriggerExit", typeof(Collider)),
				OnApplicationFocus = Find(type, "OnApplicationFocus", typeof(bool)),
				OnRenderImage = Find(type, "OnRenderImage", typeof(RenderTexture), typeof(RenderTexture)),
			};
			return messageCache[type] = m;
		}

		// Messages are found by name on the script and its bases, private ones too.
		static MethodInfo Find(Type type, string name, params Type[] parameters) {
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType) {
				var method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				if (method != null) return method;
			}
			return null;
		}

		static void Call(MonoBehaviour target, MethodInfo method, params object[] args) {
			if (method == null) return;
			try {
				method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		static void Run(Action call) {
			try {
				call();
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}
	}

	interface ITicking {
		void Tick();
	}
}
