/*
 * Drops coins while the player ship is near it and switches its particles between a busy and a
 * calm emission. Nothing happens while the ship's hub is inactive or the game is rewinding.
 */
using UnityEngine;

public class GoldSource : MonoBehaviour
{
	private const float proximity = 5f;
	private const int rate = 20;
	private GameObject mainCamera;
	private GameObject playerShip;
	private ScriptHub hub;
	private ParticleSystem particles;
	void Start ()
	{
		mainCamera = ScriptHub.MainCamera;
		playerShip = ScriptHub.PlayerShip;
		particles = GetComponent<ParticleSystem>();
		hub = GetComponent<ScriptHub>();
	}
	
	void Update ()
    {
		if (!playerShip.GetComponent<ScriptHub>().IsActive)
		{
			return;
		}
		if (ScriptHub.GameIsRewinding)
		{
			return;
		}
        Vector3 pos = transform.position;
        // A point below ground is moved along the line toward the camera to where y is 0; for
        // example, at y = -2 with the camera at y = 18, t is 0.1 and y becomes 0.
        if (transform.position.y < 0f)
        {
            Vector3 camPos = mainCamera.transform.position;
            Vector3 spawnToCam = camPos - transform.position;
            float t = -transform.position.y / spawnToCam.y;
            pos = pos + spawnToCam * t;
        }
		var em = particles.emission;
		if (Vector3.Distance(playerShip.transform.position, pos) < proximity)
		{
			// Drops a coin on one frame in three while the ship is in range.
			if (hub.FrameNumber % 3 == 0)
			{
				GameObject coin = hub.DropItem(ItemType.SmallCoin);
				coin.transform.position = pos;
			}
			em.rate = 50f;
			particles.startSpeed = 10f;
		}
		else
		{
			em.rate = 10f;
			particles.startSpeed = 3f;
		}
	}
}
