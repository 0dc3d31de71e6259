// Stand-in for the Unity engine (headless host, not Unity): scene loading by build index.
using UnityEngine.Events;

namespace UnityEngine {
	public class AsyncOperation {
		public bool allowSceneActivation = true;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	// A load happens after the current frame: every object not kept by DontDestroyOnLoad is destroyed
	// and the builder the host registered for that build index makes the new scene.
	public static class SceneManager {
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene { buildIndex = EngineHost.activeScene }; }
		public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestLoad(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) {
			EngineHost.RequestLoad(sceneBuildIndex);
			return new AsyncOperation();
		}

		internal static void RaiseSceneLoaded() {
			sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		}
	}
}
