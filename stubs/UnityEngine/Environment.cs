// Stand-in for the Unity engine (headless host, not Unity): input, time, application, console, screen.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0, Return = 13, Space = 32, D = 100, G = 103, M = 109, N = 110, S = 115,
		LeftShift = 304, Mouse0 = 323, Mouse1 = 324
	}

	// Fed by the host each frame: named axes and buttons (as Unity's Input Manager names them) and keys.
	public static class Input {
		static Dictionary<string, float> next = new Dictionary<string, float>(), now = new Dictionary<string, float>(), before = new Dictionary<string, float>();
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();

		public static void SetAxis(string name, float value) { next[name] = value; }
		public static void SetKey(KeyCode key, bool down) {
			if (down) nextKeys.Add(key); else nextKeys.Remove(key);
		}

		internal static void NextFrame() {
			before = now;
			now = new Dictionary<string, float>(next);
			keysBefore = keys;
			keys = new HashSet<KeyCode>(nextKeys);
		}
		internal static void Clear() {
			next.Clear();
			now.Clear();
			before.Clear();
			nextKeys.Clear();
			keys.Clear();
			keysBefore.Clear();
		}

		/// <summary>
		/// A name the host never set reads as 0 here, while Unity throws an ArgumentException for
		/// an axis or button missing from the Input Manager.
		/// </summary>
		static float Value(Dictionary<string, float> map, string name) { return map.TryGetValue(name, out float v) ? v : 0f; }

		public static float GetAxisRaw(string axisName) { return Value(now, axisName); }
		public static bool GetButtonDown(string buttonName) { return Value(now, buttonName) != 0 && Value(before, buttonName) == 0; }
		public static bool GetButtonUp(string buttonName) { return Value(now, buttonName) == 0 && Value(before, buttonName) != 0; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool anyKeyDown {
			get {
				foreach (var key in keys) {
					if (!keysBefore.Contains(key)) return true;
				}
				foreach (var pair in now) {
					if (pair.Value != 0 && Value(before, pair.Key) == 0) return true;
				}
				return false;
			}
		}
	}

	// A fixed step of 1/60 s; the clocks follow the frame count, so runs repeat.
	public static class Time {
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Always 1/60 s here, while Unity measures the real length of each frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return frameCount / 60f; } }
		/// <summary>
		/// Counts frames rather than wall-clock time, unlike Unity; at frame 120 it reads 2 s
		/// however long the run took.
		/// </summary>
		public static float realtimeSinceStartup { get { return frameCount / 60f; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		// Set by the host, as the Player Settings set them in Unity.
		public static string companyName { get; set; } = "DefaultCompany";
		public static string productName { get; set; } = "Game";

		public static void Quit() {
			Console.WriteLine("[Application] Quit");
			EngineHost.QuitRequested = true;
		}
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }

		internal static void Log(string message, string stackTrace, LogType type) {
			Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + message);
			logMessageReceived?.Invoke(message, stackTrace, type);
		}
	}

	public static class Debug {
		public static void Log(object message) { Application.Log(message + "", "", LogType.Log); }
		public static void LogError(object message) { Application.Log(message + "", Environment.StackTrace, LogType.Error); }
		public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception); }
	}

	public static class Screen {
		static bool full = true;
		/// <summary>
		/// Fixed at 1280 by 720 here; Unity reports the real screen or window.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool fullScreen {
			get { return full; }
			set {
				full = value;
				Console.WriteLine("[Screen] fullScreen " + value);
			}
		}
	}

	public static class Cursor {
		public static bool visible { get; set; } = true;
	}

	public static class SystemInfo {
		public static bool supportsRenderTextures { get { return true; } }
		public static bool supportsImageEffects { get { return true; } }
	}
}
