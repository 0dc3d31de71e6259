/*
 * Animates the lava terrain. On its first frame it sets a velocity along its tilted plane. Each
 * frame it sways the lava texture and pulses its brightness. Every 60 frames it drops a lava
 * eruption at a random spot inside the game boundary.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level4Terrain : MonoBehaviour {
	public GameObject lavaEruptionPrefab;
	private ScriptHub hub;
	private Material lavaMaterial;
	private float color;
	public float maxOffset;
	public float minAlbedo;
	private Bounds gameBoundary;
	
	// Use this for initialization
	private void Start () {
		hub = GetComponent<ScriptHub>();
		lavaMaterial = GetComponentInChildren<MeshRenderer>().material;
		gameBoundary = ScriptHub.GameBoundary.GetComponent<Collider>().bounds;
	}
	
	// Update is called once per frame
	private void Update () {
		if (hub.FrameNumber == 0) {
			//setting the velocity
			Vector3 rot = transform.rotation.eulerAngles;
			float speed = 0.04f;
			// The speed of 0.04 is split by the x tilt into y and -z parts, so the terrain slides
			// along its own slope.
			GetComponent<CustomPhysics>().Velocity.Set(0, speed * Mathf.Sin(Mathf.Deg2Rad * rot.x), -speed * Mathf.Cos(Mathf.Deg2Rad * rot.x));
		}
		lavaMaterial.mainTextureOffset = new Vector2(Mathf.Sin(hub.FrameNumber * 0.01f) * maxOffset, Mathf.Sin(hub.FrameNumber * 0.01f) * maxOffset * 0.5f);
		
		// Brightness swings between minAlbedo and 1. With minAlbedo at 0.6, the midpoint is 0.8
		// and the swing is 0.2 either way.
		color = Mathf.Sin(hub.FrameNumber * 0.009f) * (1 - minAlbedo) / 2 + (1 + minAlbedo) / 2;
		lavaMaterial.SetColor("_Color", new Color(color, color, color));
		
		if (hub.FrameNumber != 0 && hub.FrameNumber % 60 == 0) {
			GameObject g = GameObject.Instantiate(lavaEruptionPrefab);
			g.transform.SetParent(transform.GetChild(0).transform);
			Vector3 p = new Vector3(0, 0, 0);
			//check is the sprite is inside the boundary
			do {
				g.transform.localPosition = new Vector3(Random.Range(-5f, 5f), 0, Random.Range(-5f, 5f));
				p = g.transform.position;
				p.y = 0;
			} while (!gameBoundary.Contains(p));
			g.transform.localScale = new Vector3(1, 1, 1);
		}
	}
}
