/// <summary>
/// Holds the player data tracked for one point in history.
/// </summary>
public class GameStateHistoryEntry {
	public int lives;
	public int bombs;
	public int score;
	public bool[] medals;
	public int powerLevel;
	public int feverValue;
}
