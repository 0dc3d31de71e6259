// Builds the scene of its build index.
public static class DojoScene
{
	public static void Build()
	{
	}
}
