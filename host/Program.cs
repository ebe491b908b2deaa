// Starts the game and reads typed commands from standard input: tap <name or path>, wait <seconds>, show, quit.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		GameHost.Boot();
		Console.WriteLine("ready");
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!GameHost.Execute(line, Console.Out)) return 0;
		GameHost.Shutdown();
		return 0;
	}
}
