using System;

/// The start: sets up the stand-in engine, boots the game and plays the commands read from standard input.
public static class Program
{
	public static int Main()
	{
		CommandRunner runner = new CommandRunner();
		runner.Boot();
		string line;
		while (!runner.Quit && (line = Console.ReadLine()) != null) runner.Run(line);
		runner.End();
		return 0;
	}
}
