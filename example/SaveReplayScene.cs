// Builds the scene of its build index.
public static class SaveReplayScene
{
	public static void Build()
	{
	}
}
