/*
 * Tracks a kill-count mission. The enemy-killed handler is attached only when the mission panel
 * signals the mission start, so kills earlier in the level are not counted, and both subscriptions
 * are removed when the object is destroyed. Progress is reported through the MissionScript
 * overrides as a formatted text, a ratio and a success flag, all derived from the one kill
 * counter.
 */
using UnityEngine;

public class Level1Mission : MissionScript
{
    //---------------------------------------------------------------------------
    // Mission constants
    //---------------------------------------------------------------------------

    const int targetKills = 45;


    //---------------------------------------------------------------------------
    // Assign in editor
    //---------------------------------------------------------------------------

    public string ProgressTextKey;


    //---------------------------------------------------------------------------
    // Private variables
    //---------------------------------------------------------------------------

    string progressTextFormat;

    /// <summary>
    /// Incremented once per EnemyKilledEvent, whichever enemy was killed; the score argument is
    /// ignored.
    /// </summary>
    int kills;

    //---------------------------------------------------------------------------
    // Callbacks
    //---------------------------------------------------------------------------
	
    void Awake()
    {
        MissionPanelController.MissionStartEvent +=
            new MissionPanelController.MissionStartDelegate(OnMissionStart);
    }

    void Start()
    {
        // The localised format is read once; GetProgressText fills it with kills as argument 0 and
        // the target as argument 1.
        progressTextFormat = XMLReader.GetXMLStringInCurrentLanguage(ProgressTextKey);
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        MissionPanelController.MissionStartEvent -=
            new MissionPanelController.MissionStartDelegate(OnMissionStart);
        CommonEnemyBehavior.EnemyKilledEvent -=
            new CommonEnemyBehavior.EnemyKilledDelegate(OnEnemyKilled);
    }

    
    //---------------------------------------------------------------------------
    // Event handlers
    //---------------------------------------------------------------------------

    void OnMissionStart()
    {
        CommonEnemyBehavior.EnemyKilledEvent +=
            new CommonEnemyBehavior.EnemyKilledDelegate(OnEnemyKilled);
    }

    void OnEnemyKilled(int score)
    {
		kills ++;
    }

    //---------------------------------------------------------------------------
    // Mission script implementation
    //---------------------------------------------------------------------------

    override public string GetProgressText()
    {
        return string.Format(progressTextFormat, kills, targetKills);
    }

    override public float GetProgressValue()
    {
        // The cast to float comes before dividing; otherwise integer division gives 0 until the
        // target is met. The ratio is not clamped, so 50 kills report about 1.11.
        return (float) kills / targetKills;
    }

    override public bool HasSucceeded()
    {
        return kills >= targetKills;
    }
}
