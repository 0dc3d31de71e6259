/*
 * Schedules all of level 2 in SetUp by queuing spawn lambdas at absolute frame numbers through
 * AddLambda, with t as a running frame cursor. Enemy waves arrive in turn, then the mission object
 * and a ring of mission enemies, then the boss. Spawning the boss also hooks the boss-defeated
 * event, whose handler queues the level-complete event after the level manager's wait time. The
 * hook is removed on defeat or on destruction.
 */
using UnityEngine;

public class Level2 : LevelScript
{
    public GameObject Wave1Enemy;
    public GameObject Wave2Enemy;
    public GameObject Wave3Enemy;
    public GameObject Wave4Enemy1;
    public GameObject Wave4Enemy2;

    public GameObject MissionObject;
    public GameObject MissionEnemy;

    public GameObject Boss;

    protected override void SetUp()
    {
        // Cursor values: wave 1 starts at frame 60, wave 2 at 640, wave 3 at 1680, wave 4 at 2280,
        // wave 5 at 2290, the mission at 3500, its enemies at 3900 and the boss at 6200.
        int t = 0;
        t += 60;

        // wave 1
        for (int i = 0; i < 20; ++i)
        {
            if (i % 2 == 0)
            {
                AddLambda(() =>
                {
                    var enemy = hub.Spawn(Wave1Enemy, new Vector3(-15f, 0f, 8f));
                    var physics = enemy.GetComponent<CustomPhysics>();
                    physics.Velocity.Set(0.2f, 0f, 0f);
                }, t);
            }
            else
            {
                AddLambda(() =>
                {
                    var enemy = hub.Spawn(Wave1Enemy, new Vector3(15f, 0f, 11f));
                    var physics = enemy.GetComponent<CustomPhysics>();
                    physics.Velocity.Set(-0.2f, 0f, 0f);
                }, t);
            }
            t += 20;
        }

        t += 180;

        // wave 2
        for (int i = 0; i < 26; ++i)
        {
            if (i % 2 == 0)
            {
                AddLambda(() =>
                {
                    var enemy = hub.Spawn(Wave2Enemy, new Vector3(-15f, 0f, 7f));
                    var physics = enemy.GetComponent<CustomPhysics>();
                    physics.Velocity.Set(0.1f, 0f, 0f);
                    enemy = hub.Spawn(Wave2Enemy, new Vector3(14f, 0f, 8.5f));
                    physics = enemy.GetComponent<CustomPhysics>();
                    physics.Velocity.Set(-0.1f, 0f, 0f);
                }, t);
            }
            else
            {
                AddLambda(() =>
                {
                    var enemy = hub.Spawn(Wave2Enemy, new Vector3(-14.5f, 0f, 10f));
                    var physics = enemy.GetComponent<CustomPhysics>();
                    physics.Velocity.Set(0.1f, 0f, 0f);
                    enemy = hub.Spawn(Wave2Enemy, new Vector3(14.5f, 0f, 11.5f));
                    physics = enemy.GetComponent<CustomPhysics>();
                    physics.Velocity.Set(-0.1f, 0f, 0f);
                }, t);
            }
            t += 10;
        }

        t += 780;

        // wave 3
        for (int i = 0; i < 50; ++i)
        {
            AddLambda(() =>
            {
                var position = new Vector3((hub.NextLocalRandomFloat - 0.5f) * 20f, 0f, 20f);
                var enemy = hub.Spawn(Wave3Enemy, position);
                var direction = (ScriptHub.PlayerShip.transform.position - position).normalized;
                var physics = enemy.GetComponent<CustomPhysics>();
                physics.Velocity = direction * 0.3f;
                physics.Acceleration = direction * -0.005f;
            }, t);
            t += 10;
        }

        // wave 4
        var wave4Lambda1 = new Lambda(() =>
        {
            var enemy = hub.Spawn(Wave4Enemy1, new Vector3(-5f, 0f, 20f));
            enemy.GetComponent<CustomPhysics>().Velocity.Set(0f, 0f, -0.05f);
        });
        t += 100;
        AddLambda(wave4Lambda1, t);
        AddLambda(wave4Lambda1, t + 400);

        var wave4Lambda2 = new Lambda(() =>
        {
            var enemy = hub.Spawn(Wave4Enemy2, new Vector3(5f, 0f, 20f));
            enemy.GetComponent<CustomPhysics>().Velocity.Set(0f, 0f, -0.05f);
        });
        AddLambda(wave4Lambda2, t + 200);
        AddLambda(wave4Lambda2, t + 600);

        // The cursor advances only 10 frames past wave 4's first spawn, so wave 5 runs alongside
        // wave 4's later spawns.
        t += 10;

        // wave 5
        for (int i = 0; i < 10; ++i)
        {
            AddLambda(() =>
            {
                var position = new Vector3(-15f, 0f, 0f);
                var enemy = hub.Spawn(Wave3Enemy, position);
                enemy.GetComponent<CustomPhysics>().Velocity.Set(0.1f, 0f, 0.05f);
            }, t);
            t += 40;
        }
        for (int i = 0; i < 10; ++i)
        {
            AddLambda(() =>
            {
                var position = new Vector3(15f, 0f, 0f);
                var enemy = hub.Spawn(Wave3Enemy, position);
                enemy.GetComponent<CustomPhysics>().Velocity.Set(-0.1f, 0f, 0.05f);
            }, t);
            t += 40;
        }

        t += 410;

        Debug.Log("Mission of level 2 starts at frame " + t);

        // mission
        AddLambda(() =>
        {
            hub.Spawn(MissionObject, Vector3.zero);
        }, t);

        t += 400;

        AddLambda(() =>
        {
            // 6 enemies at difficulty 0 and 12 at difficulty 1, evenly spaced on a circle of
            // radius 19 around the origin.
            int enemyCount = SaveData.Instance.Difficulty * 6 + 6;
            for (var i = 0; i < enemyCount; ++i)
            {
                float angle = 2 * Mathf.PI * i / enemyCount;
                var position = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * 19f;
                hub.Spawn(MissionEnemy, position);
            }
        }, t);

        t += 2300;

        Debug.Log("Boss battle of level 2 starts at frame " + t);

        // boss
        AddLambda(() =>
        {
            hub.Spawn(Boss, new Vector3(0f, 0f, 20f));
            // The handler is subscribed only once the boss exists, so it runs only for this boss
            // fight.
            CommonBossBehavior.BossDefeatedEvent += OnBossDefeated;
        }, t);
    }

    void OnBossDefeated(int score)
    {
        // Unsubscribing first stops a repeated event from queuing the level-complete call twice.
        CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
        AddLambda(() =>
        {
            RaiseLevelCompleteEvent();
        }, hub.FrameNumber + ScriptHub.LevelManager.WaitTimeAfterDefeatingBoss);
    }

    void OnDestroy()
    {
        // Covers leaving the level before the boss is beaten; removing a handler that is not
        // attached does nothing.
        CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
    }
}
