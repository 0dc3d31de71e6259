/*
 * Lets static code reach prefabs assigned in the inspector. Each underscore-prefixed field is set
 * in the editor, and Start copies it into the matching static field, which ScriptHub uses for
 * drops and screen clearing. The static fields stay null until some instance has run Start, so
 * spawning earlier gets null prefabs; when several instances exist, whichever starts last sets the
 * values.
 */
using UnityEngine;

public class StaticPrefabDispenser : MonoBehaviour {

    public static GameObject ScriptlessBulletPrefab;
    public static GameObject ScriptlessBulletPointyPrefab;
    public static GameObject ScriptlessBulletBioPrefab;
    public static GameObject ScriptlessLaserPrefab;
    public static GameObject ScreenCleanerPrefab;
    public static GameObject LargeCoinPrefab;
    public static GameObject SmallCoinPrefab;
    public static GameObject BombItemPrefab;
    public static GameObject LifeItemPrefab;
    public static GameObject PowerUpPrefab;
    public static GameObject MedalPrefab;
    public static GameObject ChestPrefab;
    public static GameObject DefaultEnemyExplosionPrefab;
    // To be exposed
    public GameObject _ScriptlessBulletPrefab;
    public GameObject _ScriptlessBulletPointyPrefab;
    public GameObject _ScriptlessBulletBioPrefab;
    public GameObject _ScriptlessLaserPrefab;
    public GameObject _ScreenCleanerPrefab;
    public GameObject _LargeCoinPrefab;
    public GameObject _SmallCoinPrefab;
    public GameObject _BombItemPrefab;
    public GameObject _LifeItemPrefab;
    public GameObject _PowerUpPrefab;
    public GameObject _MedalPrefab;
    public GameObject _ChestPrefab;
    public GameObject _DefaultEnemyExplosionPrefab;

	/// <summary>
	/// Start runs before the first frame, so the statics are set from that point on.
	/// </summary>
	void Start () {
        ScriptlessBulletPrefab = _ScriptlessBulletPrefab;
        ScriptlessBulletPointyPrefab= _ScriptlessBulletPointyPrefab;
        ScriptlessBulletBioPrefab = _ScriptlessBulletBioPrefab;
        ScriptlessLaserPrefab = _ScriptlessLaserPrefab;
        ScreenCleanerPrefab = _ScreenCleanerPrefab;
        LargeCoinPrefab = _LargeCoinPrefab;
        SmallCoinPrefab = _SmallCoinPrefab;
        BombItemPrefab = _BombItemPrefab;
        LifeItemPrefab = _LifeItemPrefab;
        PowerUpPrefab = _PowerUpPrefab;
        MedalPrefab = _MedalPrefab;
        ChestPrefab = _ChestPrefab;
        DefaultEnemyExplosionPrefab = _DefaultEnemyExplosionPrefab;
	}
	
	void Update () {
	}

}
