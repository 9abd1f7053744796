// The start: plays the engine's part for the game's scripts and reads the player's actions from standard input.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		GameHost host = new GameHost();
		host.Start(args.Length > 0 ? args[0] : Scenes.First);
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!host.Do(line))
				break;
		}
		host.Quit();
		return 0;
	}
}
