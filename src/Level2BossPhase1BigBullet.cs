/*
 * Bursts a big bullet into a ring once it leaves the player boundary's collider bounds, then
 * deactivates it through the hub. One bullet of the ring heads along the hub's angle to the
 * player, and the rest are spread evenly around it.
 */
using UnityEngine;

public class Level2BossPhase1BigBullet : MonoBehaviour
{
    public GameObject Bullet;

    private ScriptHub hub;
    /// <summary>
    /// Captured once in Start, so later changes to the boundary are not seen.
    /// </summary>
    private Bounds bounds;

    void Start ()
    {
        hub = GetComponent<ScriptHub>();
        bounds = ScriptHub.PlayerBoundary.GetComponent<Collider>().bounds;
    }

    void Update ()
    {
        if (!bounds.Contains(transform.position))
        {
            // The full ring count: 5, 11 or 17 bullets.
            int bulletCount = SaveData.Instance.Difficulty * 6 + 5;
            float angle = hub.AngleOfVectorToPlayer();
            float angleBetween = 2f * Mathf.PI / bulletCount;
            for (int i = 0; i < bulletCount; ++i)
            {
                var bullet = hub.Spawn(Bullet);
                var velocity = new Vector3(Mathf.Cos(angle + angleBetween * i), 0f, Mathf.Sin(angle + angleBetween * i));
                bullet.GetComponent<CustomPhysics>().Velocity = velocity * 0.1f;
            }
            hub.DeactivateSelf();
        }
    }
}
