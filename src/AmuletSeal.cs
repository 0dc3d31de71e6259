/*
 * When a level ends, shows which of the five amulets the player holds and plays the seal animation
 * for the current level's amulet. It listens to LevelManager.LevelEndEvent from Awake until
 * OnDestroy, and does nothing for level numbers above 4.
 */
using UnityEngine;

public class AmuletSeal : MonoBehaviour {
    public GameObject EarthAmulet;
    public GameObject AirAmulet;
    public GameObject WaterAmulet;
    public GameObject FireAmulet;
    public GameObject AetherAmulet;

    private Animator anim;

    // Use this for initialization
    void Awake() {
        anim = this.gameObject.GetComponent<Animator>();

        LevelManager.LevelEndEvent += TriggerLevelEndAnim;
    }

    void OnDestroy() {
        LevelManager.LevelEndEvent -= TriggerLevelEndAnim;
    }

    public void TriggerLevelEndAnim() {
        if (ScriptHub.LevelManager.LevelNumber > 4)
            return;

        // Each amulet object is shown only if the medal flag at its AmuletType index is set.
        EarthAmulet.SetActive(PlayerDataManager.PlayerMedal[(int)AmuletType.EARTH]);
        AirAmulet.SetActive(PlayerDataManager.PlayerMedal[(int)AmuletType.AIR]);
        WaterAmulet.SetActive(PlayerDataManager.PlayerMedal[(int)AmuletType.WATER]);
        FireAmulet.SetActive(PlayerDataManager.PlayerMedal[(int)AmuletType.FIRE]);
        AetherAmulet.SetActive(PlayerDataManager.PlayerMedal[(int)AmuletType.AETHER]);

        // HasAmulet indexes PlayerMedal by the level number itself, so level 2 reads
        // PlayerMedal[2].
        anim.SetBool("HasAmulet", PlayerDataManager.PlayerMedal[ScriptHub.LevelManager.LevelNumber]);
        anim.SetInteger("CurrentLevel", ScriptHub.LevelManager.LevelNumber);
        anim.SetTrigger("Activate");
    }
}
