// Stand-in for the Unity engine (headless host, not Unity): UI components, events and event-system data.
// The headless screen: each change of an enabled Text's content is printed with its object's name.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class UnityEvent {
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() {
			foreach (var call in calls.ToArray()) call();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> {
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) {
			foreach (var call in calls.ToArray()) call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems {
	public enum MoveDirection { Left, Up, Right, Down, None }

	public class BaseEventData { }

	public class AxisEventData : BaseEventData {
		public MoveDirection moveDir;
	}

	// Routes event-system events to callbacks set on the object (the host sends Move to it).
	public class EventTrigger : MonoBehaviour {
		[Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
		public class Entry {
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();

		public void OnMove(AxisEventData eventData) {
			foreach (var entry in triggers) {
				if (entry.eventID == EventTriggerType.Move) entry.callback.Invoke(eventData);
			}
		}
	}

	public enum EventTriggerType { Move }
}

namespace UnityEngine {
	public class CanvasRenderer : Component {
		float alpha = 1;
		public void SetAlpha(float value) {
			alpha = value;
			GetComponent<UI.Graphic>()?.Refresh();
		}
		public float GetAlpha() { return alpha; }
	}

	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : MonoBehaviour, ITicking {
		[SerializeField] Color colorValue = Color.white;
		float fadeFrom, fadeTo, fadeTime, fadeDuration;
		bool fading;

		public Color color {
			get { return colorValue; }
			set {
				colorValue = value;
				Refresh();
			}
		}
		protected bool Visible { get { return gameObject.live && isActiveAndEnabled && colorValue.a > 0 && canvasRenderer.GetAlpha() > 0; } }
		internal virtual void Refresh() { }
		internal override void OnEngineEnable() { Refresh(); }

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

		// Fades the CanvasRenderer's alpha over the duration in seconds.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
			fadeFrom = canvasRenderer.GetAlpha();
			fadeTo = alpha;
			fadeTime = 0;
			fadeDuration = duration;
			fading = true;
			if (duration <= 0) Tick();
		}

		void ITicking.Tick() { Tick(); }
		void Tick() {
			if (!fading) return;
			// The ignoreTimeScale argument is ignored here, so the fade always advances by the
			// scaled Time.deltaTime; Unity uses unscaled time when it is true.
			fadeTime += Time.deltaTime;
			float t = fadeDuration <= 0 ? 1 : Mathf.Clamp01(fadeTime / fadeDuration);
			canvasRenderer.SetAlpha(fadeFrom + (fadeTo - fadeFrom) * t);
			fading = t < 1;
		}
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic {
		[SerializeField] string content = "";
		string shown = "";
		bool wasVisible;
		public string text {
			get { return content; }
			set {
				content = value ?? "";
				Refresh();
			}
		}
		// Printed as a player would see it: when it changes while shown, or when it comes into view.
		internal override void Refresh() {
			bool visible = Visible;
			if (visible && (wasVisible ? shown != content : content != "")) {
				Console.WriteLine("[Text] " + name + ": " + content.Replace("\n", " | "));
			}
			if (visible) shown = content;
			wasVisible = visible;
		}
		internal override void OnEngineEnable() {
			wasVisible = false;
			Refresh();
		}
	}

	public class Image : MaskableGraphic {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable {
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool on;
		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable {
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField] float current;
		public float value {
			get { return current; }
			set {
				// Always clamps to 0..1, where Unity clamps to the slider's minValue and maxValue.
				value = Mathf.Clamp01(value);
				if (current == value) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable {
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		[SerializeField] string content = "";
		public string text {
			get { return content; }
			set {
				value = value ?? "";
				if (content == value) return;
				content = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
