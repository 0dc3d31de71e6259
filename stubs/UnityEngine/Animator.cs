// Stand-in for the Unity engine (headless host, not Unity): an animator state machine without curves.
// The host gives each Animator its states (name, length in seconds, StateMachineBehaviours) and its
// transitions (a trigger, or none, and whether the state's length must have played first).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Behaviours get this empty struct, so they cannot read a state's length, normalized time or
	/// name hash, which Unity's AnimatorStateInfo carries.
	/// </summary>
	public struct AnimatorStateInfo { }

	public abstract class StateMachineBehaviour : ScriptableObject {
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour, ITicking {
		sealed class State {
			public string name;
			public float length;
			public StateMachineBehaviour[] behaviours;
		}
		sealed class Transition {
			public string from, to, trigger;
			public bool exitTime;
		}

		readonly List<State> states = new List<State>();
		readonly List<Transition> transitions = new List<Transition>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly HashSet<string> triggers = new HashSet<string>();
		State current;
		float timeInState;
		bool entered;

		public void AddState(string stateName, float length, params StateMachineBehaviour[] behaviours) {
			states.Add(new State { name = stateName, length = length, behaviours = behaviours });
		}
		public void AddTransition(string from, string to, string trigger, bool exitTime) {
			transitions.Add(new Transition { from = from, to = to, trigger = trigger, exitTime = exitTime });
		}
		/// <summary>
		/// CurrentStateName and GetParameter are not part of Unity's Animator, which gives
		/// parameters back through GetBool, GetInteger and the like.
		/// </summary>
		public string CurrentStateName { get { return current == null ? null : current.name; } }
		public object GetParameter(string parameterName) { return parameters.TryGetValue(parameterName, out var v) ? v : null; }

		public void SetBool(string parameterName, bool value) { parameters[parameterName] = value; }
		public void SetInteger(string parameterName, int value) { parameters[parameterName] = value; }
		public void SetTrigger(string parameterName) { triggers.Add(parameterName); }
		public void Play(string stateName) {
			Enter(states.Find(s => s.name == stateName));
		}

		// Enabling an Animator starts it again from its default state.
		internal override void OnEngineEnable() {
			current = null;
			entered = false;
			triggers.Clear();
		}

		void Enter(State next) {
			if (current != null && entered) {
				foreach (var b in current.behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
			}
			current = next;
			timeInState = 0;
			entered = true;
			foreach (var b in next.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
		}

		void ITicking.Tick() {
			if (!isActiveAndEnabled || states.Count == 0) return;
			if (!entered) {
				Enter(current ?? states[0]);
				return;
			}
			timeInState += Time.deltaTime;
			foreach (var t in transitions) {
				if (t.from != current.name || (t.exitTime && timeInState < current.length)) continue;
				if (t.trigger != null && !triggers.Remove(t.trigger)) continue;
				Enter(states.Find(s => s.name == t.to));
				return;
			}
			foreach (var b in current.behaviours) {
				b.OnStateUpdate(this, new AnimatorStateInfo(), 0);
				if (!isActiveAndEnabled) return;
			}
		}
	}
}
