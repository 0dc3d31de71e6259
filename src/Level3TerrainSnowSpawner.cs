using UnityEngine;

/// <summary>
/// Creates a separate snow object and destroys it along with this spawner.
/// </summary>
public class Level3TerrainSnowSpawner : MonoBehaviour {
	public GameObject SnowPrefab;

	private GameObject snowObject;

	// Use this for initialization
	void Start () {
		snowObject = Instantiate(SnowPrefab);
	}
	
	void OnDestroy() {
		Destroy(snowObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
