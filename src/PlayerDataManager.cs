/*
 * Keeps the player's lives, bombs, score, medals, power level and coin-fever gauge in static
 * fields, so all instances and the static read-only properties share one set of values. Start
 * resets them from inspector settings and difficulty, and the gameplay events subscribed in Awake
 * then change them. Forward-only updates drain the fever gauge, and the rewind overrides save and
 * restore most of these values. Starting a rewind adds a score penalty that PlayerScore subtracts.
 */
using UnityEngine;

public class PlayerDataManager : RewindableMonoBehavior<GameStateHistoryEntry>
{
    public int LivesAtStart_Casual;
    public int LivesAtStart_Hardcore;
    public int BombsAtStart;
    public int PowerLevelAtStart;
    public int ScoreFromLargeCoin;
    public int ScoreFromSmallCoin;

    /// <summary>
    /// Applied with integer arithmetic in OnStartRewind, so each penalty step is truncated toward
    /// zero.
    /// </summary>
    [Tooltip("In percentage, 0 - 100.")]
    public int ScorePenaltyRate;

    public CoinFeverSettingStruct CoinFeverSetting;

    public delegate void CoinFeverDelegate();
    public static event CoinFeverDelegate CoinFeverStartEvent;

    [System.Serializable]
    public struct CoinFeverSettingStruct
    {
        public int FeverValueFromSmallCoin;
        public int FeverValueFromLargeCoin;
        public int FullFeverValue;
        public int DecreaseRate;
        public int DecreaseRateInFever;
    };

    static private int lives;
    static private int bombs;
    static private int score;
    static private int scorePenalty;
    static private bool[] medals;
    static private int powerLevel;
    static private int feverValue;
    /// <summary>
    /// Copied from CoinFeverSetting in Awake so the static FeverValue property can read the
    /// inspector value without an instance.
    /// </summary>
    static private int staticFullFeverValue;
    static private bool inCoinFever;

    protected override void WriteStateToEntry(GameStateHistoryEntry entry)
    {
        entry.lives = lives;
        entry.bombs = bombs;
        entry.score = score;
        // Stores a copy, so a later medal change leaves the saved entries as they were.
        entry.medals = medals == null ? null : (bool[])medals.Clone();
        entry.powerLevel = powerLevel;
        entry.feverValue = feverValue;
    }

    protected override void RestoreStateFromEntry(GameStateHistoryEntry entry)
    {
        lives = entry.lives;
        bombs = entry.bombs;
        score = entry.score;
        medals = entry.medals;
        powerLevel = entry.powerLevel;
        feverValue = entry.feverValue;
    }

    static public int PlayerLives { get { return lives; } }
    static public int PlayerBombs { get { return bombs; } }
    static public int PlayerScore { get { return score - scorePenalty; } }
    static public bool[] PlayerMedal { get { return medals; } }
    static public int PlayerPowerLevel { get { return powerLevel; } }
    /// <summary>
    /// Gauge as a fraction of full: with FullFeverValue 100 and feverValue 35 this returns 0.35,
    /// and the float casts keep integer division from giving 0.
    /// </summary>
    static public float FeverValue { get { return (float)feverValue / (float)staticFullFeverValue; } }
    static public bool IsInFever { get { return inCoinFever; } }

    void Awake()
    {
        PlayerController.PlayerMissEvent += OnPlayerMiss;
        PlayerStateMachine.PlayerRespawnEvent += OnPlayerRespawn;
        PlayerController.PlayerUseBombEvent += OnPlayerUseBomb;
        PlayerController.PlayerGetItemEvent += OnPlayerGetItem;
        PauseManager.StartRewindEvent += OnStartRewind;
        CommonEnemyBehavior.EnemyKilledEvent += OnEnemyKilled;
        CommonBossBehavior.BossDefeatedEvent += OnBossDefeated;
        
        staticFullFeverValue = CoinFeverSetting.FullFeverValue;
    }

    void OnDestroy()
    {
        PlayerController.PlayerMissEvent -= OnPlayerMiss;
        PlayerStateMachine.PlayerRespawnEvent -= OnPlayerRespawn;
        PlayerController.PlayerUseBombEvent -= OnPlayerUseBomb;
        PlayerController.PlayerGetItemEvent -= OnPlayerGetItem;
        PauseManager.StartRewindEvent -= OnStartRewind;
        CommonEnemyBehavior.EnemyKilledEvent -= OnEnemyKilled;
        CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
    }

	// Use this for initialization
	void Start ()
	{
        // Static values persist across scene loads, so each Start sets them again.
        lives = (SaveData.Instance.Difficulty == SaveData.DifficultyLevel.Casual ? LivesAtStart_Casual : LivesAtStart_Hardcore);
        bombs = BombsAtStart;
        score = 0;
        scorePenalty = 0;
        feverValue = 0;

        if (SaveData.Instance.PracticeMode)
        {
            // Practice level only overrides the starting power in the game scene; it
            // is 1-based, so level 1 gives power 0.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == StaticGameSettings.SceneNumber_Game)
            {
                PowerLevelAtStart = SaveData.Instance.PracticeLevel - 1;
            }
        }       
        powerLevel = PowerLevelAtStart;
        inCoinFever = false;

        if (ScriptHub.LevelManagerObject != null)
        {
            // One flag per level, all false, indexed by LevelManager.LevelNumber when a medal is
            // picked up; left unchanged when there is no level manager object.
            medals = new bool[ScriptHub.LevelManager.Levels.Length];
            for (int i = 0; i < ScriptHub.LevelManager.Levels.Length; ++i )
            {
                medals[i] = false;
            }
        }
    }

    override protected void TwoWayUpdate()
    {
        // Holding Left Shift and pressing M marks every medal collected, and Left Shift with S
        // adds 1,000,000 to the score; as part of TwoWayUpdate these keys also work while
        // rewinding.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.M))
        {
            for (int i = 0; i < medals.Length; ++i)
            {
                medals[i] = true;
            }
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.S))
        {
            score += 1000000;
        }
    }

    override protected void ForwardOnlyUpdate()
    {
        // Drains the gauge on every forward update, also outside fever at DecreaseRate, so a gauge
        // that is still filling leaks; reaching zero clamps it and ends the fever.
        feverValue -= inCoinFever ? CoinFeverSetting.DecreaseRateInFever : CoinFeverSetting.DecreaseRate;
        if (feverValue <= 0)
        {
            feverValue = 0;
            inCoinFever = false;
        }
    }

    void OnPlayerMiss()
    {
        lives--;
    }

    void OnPlayerRespawn()
    {
        // A respawn sets bombs back to the starting count rather than adding to it, and empties
        // the fever gauge.
        bombs = BombsAtStart;
        feverValue = 0;
        inCoinFever = false;
    }

    void OnPlayerUseBomb()
    {
        bombs--;
    }

    void OnPlayerGetItem(ItemType type)
    {
        switch (type)
        {
            case ItemType.LargeCoin:
                score += ScoreFromLargeCoin;
                // Coins add fever only outside fever, so the gauge cannot be topped up mid-fever,
                // though the coin score is still added.
                if (!inCoinFever)
                {
                    feverValue += CoinFeverSetting.FeverValueFromLargeCoin;
                }
                break;
            case ItemType.SmallCoin:
                score += ScoreFromSmallCoin;
                if (!inCoinFever)
                {
                    feverValue += CoinFeverSetting.FeverValueFromSmallCoin;
                }
                break;
            case ItemType.Bomb:
                bombs++;
                break;
            case ItemType.Life:
                lives++;
                break;
            case ItemType.Medal:
                medals[ScriptHub.LevelManager.LevelNumber] = true;
                break;
            case ItemType.PowerUp:
                powerLevel++;
                break;
            default:
                break;
        }

        // Checked after every item type. Example: FullFeverValue 100, gauge 96, a large coin
        // adding 10 gives 106, which is clamped to 100; fever starts and CoinFeverStartEvent fires
        // once, because later pickups see inCoinFever set.
        if (feverValue >= CoinFeverSetting.FullFeverValue && !inCoinFever)
        {
            inCoinFever = true;
            feverValue = CoinFeverSetting.FullFeverValue;
            if (CoinFeverStartEvent != null)
            {
                CoinFeverStartEvent();
            }
        }
    }

    void OnStartRewind()
    {
        // Example with ScorePenaltyRate 20: score 10000 and no penalty adds 2000, so PlayerScore
        // becomes 8000; a second rewind adds 8000 * 20 / 100 = 1600, giving 6400. Each rewind
        // takes the rate from the current net score, and nothing is taken when that is zero or
        // below.
        if (score - scorePenalty > 0)
        {
            scorePenalty += (score - scorePenalty) * ScorePenaltyRate / 100;
        }
    }

    void OnBossDefeated(int points)
    {
        score += points;
    }

    void OnEnemyKilled(int points)
    {
        score += points;
    }
}
