using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Small helpers the scene builders share: objects, prefabs, UI parts and blank art.
public static class Kit
{
	// The Texts a scene's TextInternationalizer translates by their object names.
	public static readonly List<Text> Translated = new List<Text>();

	public static GameObject Obj(string name, Transform parent = null, string layer = null)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		if (layer != null)
		{
			go.layer = LayerMask.NameToLayer(layer);
		}
		return go;
	}

	public static GameObject Obj(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = position;
		return go;
	}

	public static T Add<T>(GameObject go, System.Action<T> setUp = null) where T : Component
	{
		T component = go.AddComponent<T>();
		if (setUp != null)
		{
			setUp(component);
		}
		return component;
	}

	// A prefab with a ScriptHub, CustomPhysics and a trigger sphere on its layer.
	public static GameObject Prefab(string name, string layer, float radius = 0.5f)
	{
		GameObject go = EngineHost.MakePrefab(Obj(name, null, layer));
		go.AddComponent<ScriptHub>();
		go.AddComponent<CustomPhysics>();
		go.AddComponent<SphereCollider>().radius = radius;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// An inactive holder of pooled copies, as ObjectPoolManager reads them from the hierarchy.
	public static ObjectPoolManager.ObjectPoolConfig Pool(GameObject prefab, int count, Transform parent)
	{
		GameObject holder = Obj(prefab.name + " Pool", parent);
		for (int i = 0; i < count; ++i)
		{
			GameObject copy = Object.Instantiate(prefab);
			copy.SetActive(false);
			copy.transform.SetParent(holder.transform, false);
		}
		return new ObjectPoolManager.ObjectPoolConfig { Prefab = prefab, InitialPoolInHierarchy = holder };
	}

	// A part of the UI hidden until a script shows it.
	public static GameObject Panel(string name, Transform parent)
	{
		GameObject panel = Obj(name, parent);
		panel.SetActive(false);
		return panel;
	}

	// An effect's animator rests until a script plays its state, then goes back.
	public static Animator Effect(string name, string state, Transform parent)
	{
		var animator = Obj(name, parent).AddComponent<Animator>();
		animator.AddState("Hidden", 1);
		animator.AddState(state, 2);
		animator.AddTransition(state, "Hidden", null, true);
		return animator;
	}

	public static Text Text(string name, Transform parent, bool translated = false, string content = "")
	{
		var text = Obj(name, parent).AddComponent<Text>();
		text.text = content;
		if (translated)
		{
			Translated.Add(text);
		}
		return text;
	}

	public static Image Image(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Image>();
	}

	public static Button Button(string name, Transform parent, UnityAction onClick)
	{
		var button = Obj(name, parent).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	// A toggle with its label as a child Text.
	public static Toggle Toggle(string name, Transform parent, UnityAction<bool> onChange, bool translated = false)
	{
		var toggle = Obj(name, parent).AddComponent<Toggle>();
		Text(name + " Label", toggle.transform, translated);
		toggle.onValueChanged.AddListener(onChange);
		return toggle;
	}

	public static Slider Slider(string name, Transform parent, UnityAction<float> onChange)
	{
		var slider = Obj(name, parent).AddComponent<Slider>();
		slider.onValueChanged.AddListener(onChange);
		return slider;
	}

	public static InputField Field(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<InputField>();
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	public static AudioSource Source(GameObject go, AudioClip clip = null)
	{
		var source = go.AddComponent<AudioSource>();
		source.clip = clip ?? Clip(go.name + " sound", 1);
		return source;
	}

	// Data that ships with the game (src/Data), embedded in its assembly.
	public static TextAsset Asset(string fileName)
	{
		using (Stream stream = typeof(ScriptHub).Assembly.GetManifestResourceStream(fileName))
		using (var memory = new MemoryStream())
		{
			stream.CopyTo(memory);
			return new TextAsset(memory.ToArray());
		}
	}

	// The scene's TextInternationalizer with the language file and the Texts gathered while building.
	public static TextInternationalizer Internationalizer(Transform parent)
	{
		var internationalizer = Obj("TextInternationalizer", parent).AddComponent<TextInternationalizer>();
		internationalizer.LanguageFile = Asset("Language.xml");
		internationalizer.Texts = Translated.ToArray();
		Translated.Clear();
		return internationalizer;
	}
}
