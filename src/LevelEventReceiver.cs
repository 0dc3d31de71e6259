using UnityEngine;

/// <summary>
/// On an object that lives through the whole game scene: restarts its hub's frame count at each level
/// start, so level time counts from the level's start.
/// </summary>
public class LevelEventReceiver : MonoBehaviour
{
	private ScriptHub hub;

	void Awake()
	{
		hub = GetComponent<ScriptHub>();
		LevelManager.LevelStartEvent += OnLevelStart;
	}

	void OnDestroy()
	{
		LevelManager.LevelStartEvent -= OnLevelStart;
	}

	void OnLevelStart(int levelNumber)
	{
		hub.Reset();
	}
}
