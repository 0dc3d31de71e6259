using UnityEngine;
using Xunit;

// The rewind history and the object pool that every job rests on.
public class CoreTests : GameTest
{
	class Entry
	{
		public int value;
	}

	[Fact]
	public void FullHistoryKeepsTheNewestEntriesAndPopsThemNewestFirst()
	{
		// With room for 3, five pushes drop 1 and 2. Pops then give 5, 4 and 3, and an empty stack
		// pops null rather than throwing.
		var stack = new FixedSizeStack<Entry>(3);
		for (int i = 1; i <= 5; ++i)
		{
			stack.PushNewElementAndGetReference().value = i;
		}
		Assert.Equal(3, stack.Count);
		Assert.Equal(5, stack.Pop().value);
		Assert.Equal(4, stack.Pop().value);
		Assert.Equal(3, stack.Pop().value);
		Assert.Null(stack.Pop());
	}

	[Fact]
	public void PoolHandsAReturnedObjectOutAgainAndInstantiatesWhenEmpty()
	{
		Start(StaticGameSettings.SceneNumber_Game);
		GameObject prefab = PlayerRig.PlayerBullet;
		// The scene pools 60 player bullets.
		GameObject first = ObjectPoolManager.GetFromPool(prefab);
		for (int i = 1; i < 60; ++i)
		{
			ObjectPoolManager.GetFromPool(prefab);
		}
		// This is the 61st request, so the pool is empty and a new active object is made rather
		// than reusing one.
		GameObject extra = ObjectPoolManager.GetFromPool(prefab);
		Assert.True(extra.activeSelf);
		Assert.NotSame(first, extra);

		// A returned object is deactivated and is the next one handed out.
		ObjectPoolManager.ReturnToPool(prefab, first);
		Assert.False(first.activeSelf);
		Assert.Same(first, ObjectPoolManager.GetFromPool(prefab));
		Assert.True(first.activeSelf);
	}

	// The random numbers of two hubs spawned by the level manager's hub right after the scene loads.
	int[] SpawnedRandomNumbers(int globalSeed)
	{
		ScriptHub.GlobalSeed = globalSeed;
		Start(StaticGameSettings.SceneNumber_Game);
		ScriptHub spawner = ScriptHub.LevelManagerObject.GetComponent<ScriptHub>();
		ScriptHub first = spawner.Spawn(PlayerRig.EnemyBullet).GetComponent<ScriptHub>();
		ScriptHub second = spawner.Spawn(PlayerRig.EnemyBullet).GetComponent<ScriptHub>();
		// Two draws come from the first hub and one from the second. run[0] differing from run[2]
		// shows that the two hubs were seeded differently.
		return new[] { first.NextLocalRandom, first.NextLocalRandom, second.NextLocalRandom };
	}

	[Fact]
	public void SpawnSeedsEachHubFromTheSpawnersSequenceSoTheGlobalSeedRepeatsTheRun()
	{
		int[] run = SpawnedRandomNumbers(5);
		Assert.NotEqual(run[0], run[2]);
		Assert.Equal(run, SpawnedRandomNumbers(5));
		Assert.NotEqual(run, SpawnedRandomNumbers(6));
	}
}
