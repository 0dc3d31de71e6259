// Stand-in for the Unity engine (headless host, not Unity): trigger colliders and the layer collision matrix.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public abstract class Collider : Component {
		[SerializeField] bool enabledFlag = true;
		public Vector3 center;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public abstract Bounds bounds { get; }

		internal Vector3 worldCenter;
		internal Vector3 halfSize;
		internal Quaternion worldRotation;
		internal float worldRadius;
		internal abstract void Prepare();
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		public override Bounds bounds {
			get {
				Prepare();
				return new Bounds(worldCenter, Vector3.one * (2 * worldRadius));
			}
		}
		internal override void Prepare() {
			worldCenter = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				Prepare();
				Vector3 x = worldRotation * new Vector3(halfSize.x, 0, 0), y = worldRotation * new Vector3(0, halfSize.y, 0), z = worldRotation * new Vector3(0, 0, halfSize.z);
				var extents = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
				return new Bounds(worldCenter, extents * 2);
			}
		}
		internal override void Prepare() {
			worldCenter = transform.TransformPoint(center);
			worldRotation = transform.rotation;
			Vector3 s = transform.lossyScale;
			halfSize = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
		}
	}

	public static class LayerMask {
		public static int NameToLayer(string layerName) { return Array.IndexOf(EngineHost.LayerNames, layerName); }
	}

	public static class Physics {
		static readonly bool[,] ignored = new bool[32, 32];
		static Dictionary<long, (Collider a, Collider b)> touching = new Dictionary<long, (Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		internal static void Clear() { touching.Clear(); }

		// After FixedUpdate: trigger enter for pairs that start to overlap, exit for pairs that stop.
		// A pair whose collider was disabled, deactivated or destroyed is dropped without an exit, as in Unity.
		internal static void Simulate() {
			// Every enabled, active collider takes part, with no isTrigger flag or Rigidbody
			// check, unlike Unity, which sends trigger messages only when one collider is a
			// trigger and a Rigidbody is involved.
			var byLayer = new List<Collider>[32];
			foreach (var c in EngineHost.colliders) {
				if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchyFlag) continue;
				c.Prepare();
				int layer = c.gameObject.layer;
				(byLayer[layer] ??= new List<Collider>()).Add(c);
			}
			var now = new Dictionary<long, (Collider, Collider)>();
			var enters = new List<(Collider, Collider)>();
			for (int i = 0; i < 32; ++i) {
				if (byLayer[i] == null) continue;
				for (int j = i; j < 32; ++j) {
					if (byLayer[j] == null || ignored[i, j]) continue;
					var la = byLayer[i];
					var lb = byLayer[j];
					for (int m = 0; m < la.Count; ++m) {
						for (int n = i == j ? m + 1 : 0; n < lb.Count; ++n) {
							Collider a = la[m], b = lb[n];
							if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
							long key = a.sequence < b.sequence ? ((long)a.sequence << 32) | (uint)b.sequence : ((long)b.sequence << 32) | (uint)a.sequence;
							now[key] = (a, b);
							if (!touching.ContainsKey(key)) enters.Add((a, b));
						}
					}
				}
			}
			var exits = new List<(Collider, Collider)>();
			foreach (var pair in touching) {
				var (a, b) = pair.Value;
				if (!now.ContainsKey(pair.Key) && Live(a) && Live(b)) exits.Add(pair.Value);
			}
			touching = now;
			foreach (var (a, b) in enters) {
				EngineHost.SendTrigger(a, b, true);
				EngineHost.SendTrigger(b, a, true);
			}
			foreach (var (a, b) in exits) {
				EngineHost.SendTrigger(a, b, false);
				EngineHost.SendTrigger(b, a, false);
			}
		}

		static bool Live(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchyFlag; }

		static bool Overlap(Collider a, Collider b) {
			if (a is SphereCollider && b is SphereCollider) {
				float r = a.worldRadius + b.worldRadius;
				return (a.worldCenter - b.worldCenter).sqrMagnitude <= r * r;
			}
			// Two boxes are compared by their world axis-aligned bounds, so rotated boxes can
			// count as overlapping when only their enclosing boxes meet; Unity tests the oriented
			// shapes.
			if (a is BoxCollider && b is BoxCollider) return a.bounds.Intersects(b.bounds);
			Collider sphere = a is SphereCollider ? a : b, box = a is SphereCollider ? b : a;
			Vector3 local = Quaternion.Inverse(box.worldRotation) * (sphere.worldCenter - box.worldCenter);
			Vector3 h = box.halfSize;
			var closest = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
			return (local - closest).sqrMagnitude <= sphere.worldRadius * sphere.worldRadius;
		}
	}
}
