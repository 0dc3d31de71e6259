using System;
using System.IO;

// The host's part of the engine: builds the scenes in code and feeds input, one frame at a time.
// Usage: dotnet run --project example -- [--scene N] [input file]  (standard input when no file is given)
public static class Program
{
	public static int Main(string[] args)
	{
		int scene = StaticGameSettings.SceneNumber_MireRelLogo;
		string inputFile = null;
		for (int i = 0; i < args.Length; ++i)
		{
			if (args[i] == "--scene")
			{
				scene = int.Parse(args[++i]);
			}
			else
			{
				inputFile = args[i];
			}
		}

		// Saves go to ~/Documents/<company>/<product>/; .NET gives no folder when Documents is missing.
		Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? ".", "Documents"));

		var runner = new Runner(Console.Out);
		runner.Start(scene);
		using (TextReader input = inputFile == null ? Console.In : new StreamReader(inputFile))
		{
			runner.Run(input);
		}
		return 0;
	}
}
