// Builds the scene of its build index.
public static class MainMenuScene
{
	public static void Build()
	{
	}
}
