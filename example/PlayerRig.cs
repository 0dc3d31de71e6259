/*
 * Creates the shared gameplay setup: hit-spark and explosion prefabs, the managers with
 * player-data values, bullet, item, cleaner and chest prefabs handed to StaticPrefabDispenser and
 * the object pool, the two boundaries, a top-down camera, and the player ship with its bomb and
 * satellites. Prefabs are made before the components that reference them, so the effects come
 * first, then bullets and items, then the ship. The public bullet fields are overwritten by each
 * Build and point at the latest prefabs.
 */
using UnityEngine;
using UnityEngine.Audio;

// What the game and the dojo scenes share: the player's ship and its prefabs, the boundaries, the
// camera, and the managers on the given object (which carries the ScriptHub the managers record with).
public static class PlayerRig
{
	/// <summary>
	/// Set by Build and overwritten by each later call; the pool and the ship use these same
	/// prefabs.
	/// </summary>
	public static GameObject PlayerBullet, EnemyBullet;

	public static GameObject Explosion(string name)
	{
		GameObject explosion = EngineHost.MakePrefab(Kit.Obj(name));
		explosion.AddComponent<DestroyEffectsObject>();
		// Each explosion prefab gets a particle system lasting half a second.
		explosion.AddComponent<ParticleSystem>().duration = 0.5f;
		return explosion;
	}

	public static GameObject EnemyBulletPrefab(string name, GameObject explosion)
	{
		// The second argument is one of the Settings layer names, and the third is the collider
		// radius.
		GameObject bullet = Kit.Prefab(name, "EnemyBullet", 0.3f);
		bullet.AddComponent<CommonEnemyBulletBehavior>().Explosion = explosion;
		return bullet;
	}

	static GameObject Item(string name, ItemType type, GameObject effect)
	{
		// Dropped items lie one unit below the ship's plane (ScriptHub.DropItem); the radius reaches it.
		GameObject item = Kit.Prefab(name, "Item", 1);
		// The camera looks straight down with +z toward the screen's top, so a negative z velocity
		// drifts items toward the bottom.
		item.GetComponent<CustomPhysics>().InitialVelocity = new Vector3(0, 0, -0.05f);
		Kit.Add<CommonItemBehavior>(item, i => { i.type = type; i.ItemEffect = effect; });
		return item;
	}

	static GameObject PlayerBulletPrefab(string name, int damage, GameObject spark)
	{
		GameObject bullet = Kit.Prefab(name, "PlayerBullet", 0.3f);
		// Player bullets fly toward the top of the screen, much faster than items drift.
		bullet.GetComponent<CustomPhysics>().InitialVelocity = new Vector3(0, 0, 1);
		Kit.Add<CommonPlayerBulletBehavior>(bullet, b => { b.Damage = damage; b.Explosion = spark; });
		return bullet;
	}

	// Managers go on the given object; returns the player ship.
	public static GameObject Build(GameObject managers, AudioClip music)
	{
		// The spark serves bullet hits and pickup effects; the larger explosion serves destroyed
		// enemies and the ship.
		GameObject spark = Explosion("Hit Spark");
		GameObject explosion = Explosion("Explosion");

		managers.AddComponent<ScriptHub>();
		Kit.Add<PauseManager>(managers, p => p.GameOverClip = Kit.Clip("Game Over", 3));
		Kit.Source(managers, music);
		Kit.Add<AudioManager>(managers, a => a.masterMixer = new AudioMixer());
		Kit.Add<PlayerDataManager>(managers, d =>
		{
			d.LivesAtStart_Casual = 3;
			d.LivesAtStart_Hardcore = 1;
			d.BombsAtStart = 3;
			d.ScoreFromLargeCoin = 100;
			d.ScoreFromSmallCoin = 10;
			d.ScorePenaltyRate = 10;
			// With these values ten large coins or fifty small ones add up to FullFeverValue; the
			// gauge does not drain outside fever (rate 0) and drains at 1 during it.
			d.CoinFeverSetting = new PlayerDataManager.CoinFeverSettingStruct { FeverValueFromSmallCoin = 2, FeverValueFromLargeCoin = 10, FullFeverValue = 100, DecreaseRate = 0, DecreaseRateInFever = 1 };
		});
		managers.AddComponent<ControllerVibrator>();

		// Assigned before the dispenser and pool below read them.
		PlayerBullet = PlayerBulletPrefab("Player Bullet", 1, spark);
		EnemyBullet = EnemyBulletPrefab("Enemy Bullet", spark);
		GameObject laser = EnemyBulletPrefab("Enemy Laser", spark);
		laser.GetComponent<CommonEnemyBulletBehavior>().IsLaser = true;
		laser.AddComponent<CommonEnemyLaserBehavior>();
		// DestroyImmediate removes the sphere at once; Destroy waits until the end of the frame,
		// so the prefab would carry both colliders while it is being set up.
		Object.DestroyImmediate(laser.GetComponent<SphereCollider>());
		laser.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);

		// The cleaner is a prefab with its own ScriptHub and a zero-radius sphere.
		GameObject cleaner = EngineHost.MakePrefab(Kit.Obj("Screen Cleaner", null, "ScreenCleaner"));
		cleaner.AddComponent<ScriptHub>();
		Kit.Add<ScreenCleaner>(cleaner, c => { c.Life = 30; c.MaxColliderRadius = 40; });
		cleaner.AddComponent<SphereCollider>().radius = 0;

		GameObject chest = Kit.Prefab("Chest", "EnemyShip", 1);
		// Mission chests appear above the play area and drift down into it to be shot open.
		chest.GetComponent<CustomPhysics>().InitialVelocity = new Vector3(0, 0, -0.05f);
		Kit.Add<CommonEnemyBehavior>(chest, e => e.MaxHP = 10);

		// Coins get no pickup effect; the other items use the spark.
		Kit.Add<StaticPrefabDispenser>(managers, d =>
		{
			d._ScriptlessBulletPrefab = EnemyBullet;
			d._ScriptlessBulletPointyPrefab = EnemyBulletPrefab("Enemy Bullet Pointy", spark);
			d._ScriptlessBulletBioPrefab = EnemyBulletPrefab("Enemy Bullet Bio", spark);
			d._ScriptlessLaserPrefab = laser;
			d._ScreenCleanerPrefab = cleaner;
			d._LargeCoinPrefab = Item("Large Coin", ItemType.LargeCoin, null);
			d._SmallCoinPrefab = Item("Small Coin", ItemType.SmallCoin, null);
			d._BombItemPrefab = Item("Bomb Item", ItemType.Bomb, spark);
			d._LifeItemPrefab = Item("Life Item", ItemType.Life, spark);
			d._PowerUpPrefab = Item("Power Up", ItemType.PowerUp, spark);
			d._MedalPrefab = Item("Medal", ItemType.Medal, spark);
			d._ChestPrefab = chest;
			d._DefaultEnemyExplosionPrefab = explosion;
		});
		Kit.Add<ObjectPoolManager>(managers, m =>
		{
			m.LogWhenPoolIsEmpty = false;
			// Pools hold 60 player bullets and 300 enemy bullets, parented under the managers
			// object.
			m.PrefabsToPool = new[] { Kit.Pool(PlayerBullet, 60, managers.transform), Kit.Pool(EnemyBullet, 300, managers.transform) };
		});

		// The player's box is 24 by 28; the 60 by 60 game boundary, whose DeleteOutOfBoundObjects
		// removes what leaves it, extends well past it.
		Kit.Add<BoxCollider>(Kit.Obj("PlayerBoundary"), b => b.size = new Vector3(24, 2, 28));
		GameObject gameBoundary = Kit.Obj("GameBoundary", null, "Boundary");
		Kit.Add<BoxCollider>(gameBoundary, b => b.size = new Vector3(60, 4, 60));
		gameBoundary.AddComponent<DeleteOutOfBoundObjects>();

		// Rotating 90 degrees about x makes the camera, 40 units up, look down the y axis, with
		// world x to the right and z toward the screen's top.
		GameObject camera = Kit.Obj("Main Camera", new Vector3(0, 40, 0));
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<CameraShake>();
		var blur = Kit.Add<MotionBlur>(camera, b => b.shader = Shader.Find("MotionBlur"));
		Kit.Add<BloomAndBlurOnRewind>(camera, b => b.EffectComponents = new MonoBehaviour[] { blur });

		return Ship(explosion);
	}

	static GameObject Ship(GameObject explosion)
	{
		// The ship starts 10 units below the center, inside the player box's lower half.
		GameObject ship = Kit.Obj("PlayerShip", new Vector3(0, 0, -10));
		// NameToLayer gives -1 unless Settings.Apply has already named the layers; Runner.Start
		// calls it before loading any scene.
		ship.layer = LayerMask.NameToLayer("PlayerShip");
		ship.AddComponent<ScriptHub>();
		// Records the ship's position, so a rewind takes it back.
		ship.AddComponent<CustomPhysics>();
		// The same respawn, bomb-cooldown and invincibility values are set again on
		// PlayerController below; they are separate fields.
		Kit.Add<PlayerStateMachine>(ship, s => { s.RespawnTime = 60; s.BombCooldownTime = 120; s.InvincibleTime = 180; });
		ship.AddComponent<SphereCollider>().radius = 0.3f;
		ship.AddComponent<LevelEventReceiver>();

		GameObject body = Kit.Obj("Ship", ship.transform);
		body.AddComponent<Animator>().AddState("Normal", 1);
		body.AddComponent<MeshRenderer>();

		GameObject shield = Kit.Obj("Shield", ship.transform);
		Kit.Add<PlayerShield>(shield, s => { s.spinner1 = Kit.Obj("Spinner 1", shield.transform); s.spinner2 = Kit.Obj("Spinner 2", shield.transform); s.spinner3 = Kit.Obj("Spinner 3", shield.transform); });

		GameObject bomb = Kit.Prefab("Player Bomb", "PlayerBomb", 1);
		// The bomb moves up the screen at 0.3, slower than a player bullet.
		bomb.GetComponent<CustomPhysics>().InitialVelocity = new Vector3(0, 0, 0.3f);
		GameObject icon = Kit.Obj("Bomb Icon", bomb.transform);
		Kit.Obj("Bomb Particles", bomb.transform).AddComponent<ParticleSystem>();
		Kit.Add<CommonBombBehavior>(bomb, b =>
		{
			b.BombIcon = icon.AddComponent<MeshRenderer>();
			b.Collider = bomb.GetComponent<SphereCollider>();
			b.ThrowSound = Kit.Source(Kit.Obj("Throw Sound", bomb.transform));
			b.ExplosionSound = Kit.Source(Kit.Obj("Explosion Sound", bomb.transform));
			// Per its field names, the bomb lives 90 frames, and 30 frames is the explosion
			// timing; damage is 1 each frame.
			b.FramesFromExplosion = 30;
			b.LifeInFrames = 90;
			b.DamagePerFrame = 1;
		});

		Kit.Add<PlayerController>(ship, p =>
		{
			p.Speed = 0.25f;
			p.SlowSpeed = 0.1f;
			p.Tilt = 30;
			p.PlayerBulletPrefab = PlayerBullet;
			// Fever bullets deal twice the normal damage and burst with the large explosion, not
			// the spark.
			p.PlayerFeverBulletPrefab = PlayerBulletPrefab("Player Fever Bullet", 2, explosion);
			p.PlayerBombPrefab = bomb;
			p.ExplosionPrefab = explosion;
			p.ShipTransform = body.transform;
			p.ShieldObject = shield;
			p.RespawnTime = 60;
			p.BombCooldownTime = 120;
			p.InvincibleTime = 180;
			// Bottom satellites need level 4 and top ones level 2.
			p.SatelliteLeftBottom = Satellite("Satellite Left Bottom", ship, 4, new Vector3(-1.5f, 0, -1));
			p.SatelliteRightBottom = Satellite("Satellite Right Bottom", ship, 4, new Vector3(1.5f, 0, -1));
			p.SatelliteLeftTop = Satellite("Satellite Left Top", ship, 2, new Vector3(-1.5f, 0, 1));
			p.SatelliteRightTop = Satellite("Satellite Right Top", ship, 2, new Vector3(1.5f, 0, 1));
			p.ShootingAudio = Kit.Source(Kit.Obj("Shooting Audio", ship.transform));
			p.EngineAudio = Kit.Source(Kit.Obj("Engine Audio", ship.transform));
			p.FeverAudio = Kit.Source(Kit.Obj("Fever Audio", ship.transform));
			p.RewindAudio = Kit.Source(Kit.Obj("Rewind Audio", ship.transform));
		});
		return ship;
	}

	static GameObject Satellite(string name, GameObject ship, int activeLevel, Vector3 position)
	{
		GameObject satellite = Kit.Obj(name, position, ship.transform);
		satellite.AddComponent<MeshRenderer>();
		// The slow position is half the normal offset, so (-1.5, 0, -1) becomes (-0.75, 0, -0.5).
		Kit.Add<SatelliteController>(satellite, s => { s.ActiveLevel = activeLevel; s.NormalPosition = position; s.SlowPosition = position * 0.5f; });
		return satellite;
	}
}
