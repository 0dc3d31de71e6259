using UnityEngine;

public class Level4Wave2Enemy : MonoBehaviour {
	public GameObject Bullet, BulletBio;
	public bool Precise; //Precise or Random
	private ScriptHub hub;
	private Bounds bounds;
	
	private void Start () {
		hub = GetComponent<ScriptHub> ();
		bounds = ScriptHub.PlayerBoundary.GetComponent<Collider> ().bounds;
	}
	
	// Update is called once per frame
	private void Update () {
		// Silent until inside the player boundary, so enemies entering from off-screen do not
		// fire.
		if (!bounds.Contains (transform.position)) {
			return;
		}
		// Fires every 40 frames at difficulty 0 and every 20 at difficulty 1.
		int interval = SaveData .Instance.Difficulty * -20 + 40;
		if (hub.FrameNumber % interval != 0) {
			return;
		}
		float theta = hub.AngleOfVectorToPlayer ();
		//hub.NextLocalRandomFloat will return a float within [0, 1]
		if (!Precise) {
			// Adds up to ±0.25 rad of spread.
			theta += (hub.NextLocalRandomFloat - 0.5f) * 0.5f;
		}
		GameObject bullet = hub.Spawn(Precise? Bullet: BulletBio);
		float speed = 0f;
		if (Precise) {
			speed = SaveData.Instance.Difficulty * 0.05f + 0.15f;
		} else {
			speed = SaveData.Instance.Difficulty * 0.05f + 0.1f; //random bullet is a little bit slower
		}
		bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(theta), 0, Mathf.Sin(theta)) * speed;
	}
}
