// Builds the scene of its build index.
public static class CreditsScene
{
	public static void Build()
	{
	}
}
