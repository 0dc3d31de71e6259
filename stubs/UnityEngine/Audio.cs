// Stand-in for the Unity engine (headless host, not Unity): audio sources, clips, listener and mixer.
// Nothing is heard: a playing source's time runs with the frames and stops at the end of its clip.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour, ITicking {
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake;
		public bool isPlaying { get; private set; }
		public float time { get; set; }

		internal override void OnEngineEnable() {
			if (playOnAwake) Play();
		}

		public void Play() {
			isPlaying = clip != null;
		}
		public void Stop() {
			isPlaying = false;
			time = 0;
		}

		void ITicking.Tick() {
			if (!isPlaying || AudioListener.pause || !isActiveAndEnabled) return;
			time += Time.deltaTime;
			if (time < clip.length) return;
			if (loop) {
				time -= clip.length;
			} else {
				Stop();
			}
		}
	}

	public static class AudioListener {
		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) {
			values[name] = value;
			return true;
		}
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
