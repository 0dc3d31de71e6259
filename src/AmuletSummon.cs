/*
 * Spawns the amulet prefab matching the current level number as a child of this object, at its
 * local origin; level 0 is Earth through level 4 Aether, and any other number spawns nothing.
 */
using UnityEngine;

public class AmuletSummon : MonoBehaviour {
    public GameObject Earth;
    public GameObject Air;
    public GameObject Water;
    public GameObject Fire;
    public GameObject Aether;

	// Use this for initialization
	void Awake () {
        int levelNumber = ScriptHub.LevelManager.LevelNumber;
        GameObject amuletPrefab;
        switch (levelNumber)
        {
            case 0: amuletPrefab = Earth; break;
            case 1: amuletPrefab = Air; break;
            case 2: amuletPrefab = Water; break;
            case 3: amuletPrefab = Fire; break;
            case 4: amuletPrefab = Aether; break;
            default: return;
        }

        GameObject amulet = Instantiate(amuletPrefab);
        // Parenting before setting localPosition to zero places the amulet exactly on this object.
        amulet.transform.parent = this.gameObject.transform;
        amulet.transform.localPosition = new Vector3(0, 0, 0);
	}
}
