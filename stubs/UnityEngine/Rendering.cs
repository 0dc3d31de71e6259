// Stand-in for the Unity engine (headless host, not Unity): renderers, materials, meshes, textures,
// cameras and particles. Nothing is drawn; the values are kept for the scripts that read them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		public bool isSupported { get { return true; } }
		/// <summary>
		/// Always returns a new shader with that name, never null, while Unity returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
		}
		public void MarkRestoreExpected() { }
	}

	public class Material : Object {
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		public Material() { }
		public Material(Shader shader) { }
		/// <summary>
		/// Copies only color and mainTextureOffset, not values set through SetColor, SetFloat or
		/// SetTexture, unlike Unity, which copies all properties.
		/// </summary>
		public Material(Material source) {
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
		}

		// Blank materials stand in for a shader with a main colour.
		public bool HasProperty(string name) { return name == "_Color" || properties.ContainsKey(name); }
		/// <summary>
		/// Stored apart from the color field, so SetColor("_Color", c) leaves color unchanged here,
		/// while in Unity the two are the same property.
		/// </summary>
		public void SetColor(string name, Color value) { properties[name] = value; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
	}

	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public class Renderer : Component {
		[SerializeField] bool enabledFlag = true;
		[SerializeField] Material sharedMaterial;
		bool instanced;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		// As in Unity, the first read gives this renderer its own copy of the material.
		public Material material {
			get {
				if (!instanced) {
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					instanced = true;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum MeshTopology { Points }

	public class Mesh : Object {
		public Vector3[] vertices;
		public Color[] colors;
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { }
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class TextAsset : Object {
		readonly byte[] data;
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	// Each frame an enabled camera calls OnRenderImage on the enabled scripts of its object.
	public class Camera : Behaviour, ITicking {
		static readonly RenderTexture source = new RenderTexture(Screen.width, Screen.height, 0), destination = new RenderTexture(Screen.width, Screen.height, 0);
		void ITicking.Tick() {
			if (isActiveAndEnabled) EngineHost.SendRenderImage(gameObject, source, destination);
		}
	}

	// Counts live particles: while playing it emits at its rate until its duration has run.
	public class ParticleSystem : Component, ITicking {
		public struct EmissionModule {
			internal ParticleSystem system;
			public float rate { get { return system.emissionRate; } set { system.emissionRate = value; } }
		}

		public float duration = 1;
		public float startSpeed = 5;
		/// <summary>
		/// Every particle lives exactly 1 s here; Unity uses the system's start lifetime.
		/// </summary>
		const float lifetime = 1;
		[SerializeField] float emissionRate = 10;
		[SerializeField] bool playOnAwake = true;
		float playTime;
		bool playing, started;
		readonly Queue<float> births = new Queue<float>();

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
		public int particleCount { get { return births.Count; } }
		public void Play() {
			playing = true;
			playTime = 0;
		}
		public void Stop() { playing = false; }

		void ITicking.Tick() {
			if (!started) {
				started = true;
				if (playOnAwake && !playing) Play();
			}
			float now = Time.time;
			while (births.Count > 0 && births.Peek() + lifetime <= now) births.Dequeue();
			if (!playing) return;
			playTime += Time.deltaTime;
			int due = (int)(playTime * emissionRate) - (int)((playTime - Time.deltaTime) * emissionRate);
			for (int i = 0; i < due; ++i) births.Enqueue(now);
			if (playTime >= duration) playing = false;
		}
	}
}
