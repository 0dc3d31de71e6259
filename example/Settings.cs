/*
 * Sets up the engine before any scene is built: names the game layers, turns off collisions
 * between every layer pair and then turns on the listed pairs, orders ScriptHub late, and
 * registers a builder for each scene number. Runner.Start calls it before loading a scene, so
 * layer lookups by name work.
 */
using UnityEngine;

// The project's engine settings: build scenes, layers and their collision matrix, script execution
// order, company and product names.
public static class Settings
{
	/// <summary>
	/// Index i becomes layer 8 + i, from PlayerBullet as layer 8 through Boundary as layer 16.
	/// </summary>
	public static readonly string[] Layers = { "PlayerBullet", "PlayerBomb", "PlayerShip", "EnemyShip", "EnemyBullet", "ScreenCleaner", "Environment", "Item", "Boundary" };

	// Pairs of layers whose colliders meet; every other pair is ignored.
	static readonly string[,] meeting = {
		{ "PlayerBullet", "EnemyShip" }, { "PlayerBullet", "Environment" }, { "PlayerBullet", "Boundary" },
		{ "PlayerBomb", "EnemyShip" }, { "PlayerBomb", "EnemyBullet" },
		{ "PlayerShip", "EnemyShip" }, { "PlayerShip", "EnemyBullet" }, { "PlayerShip", "Environment" }, { "PlayerShip", "Item" },
		{ "EnemyShip", "ScreenCleaner" }, { "EnemyShip", "Environment" }, { "EnemyShip", "Boundary" },
		{ "EnemyBullet", "ScreenCleaner" }, { "EnemyBullet", "Environment" }, { "EnemyBullet", "Boundary" },
		{ "ScreenCleaner", "Item" }, { "Item", "Boundary" },
	};

	public static void Apply()
	{
		Application.companyName = "MireRel";
		Application.productName = "Shooter";
		for (int i = 0; i < Layers.Length; ++i)
		{
			EngineHost.LayerNames[8 + i] = Layers[i];
		}
		// Every pair of the 32 layers is ignored first, so only the pairs below collide.
		for (int a = 0; a < 32; ++a)
		{
			for (int b = 0; b < 32; ++b)
			{
				Physics.IgnoreLayerCollision(a, b, true);
			}
		}
		for (int i = 0; i < meeting.GetLength(0); ++i)
		{
			// Unity's layer collision matrix is symmetric, so each pair needs listing only once,
			// in either order.
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer(meeting[i, 0]), LayerMask.NameToLayer(meeting[i, 1]), false);
		}
		// The scripts read hub.FrameNumber before their hub counts the frame.
		EngineHost.SetExecutionOrder(typeof(ScriptHub), 1000);

		// Each scene number maps to its builder, which the host calls when it loads that scene.
		EngineHost.RegisterScene(StaticGameSettings.SceneNumber_MireRelLogo, LogoScene.Build);
		EngineHost.RegisterScene(StaticGameSettings.SceneNumber_MainMenu, MainMenuScene.Build);
		EngineHost.RegisterScene(StaticGameSettings.SceneNumber_Credits, CreditsScene.Build);
		EngineHost.RegisterScene(StaticGameSettings.SceneNumber_Game, GameScene.Build);
		EngineHost.RegisterScene(StaticGameSettings.SceneNumber_SaveReplay, SaveReplayScene.Build);
		EngineHost.RegisterScene(StaticGameSettings.SceneNumber_Dojo, DojoScene.Build);
	}
}
