// Builds the scene of its build index.
public static class GameScene
{
	public static void Build()
	{
	}
}
