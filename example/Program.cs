// The host's command reader: registers the scenes, starts the first one (Splash, or the scene named by the
// first argument), then reads the player's commands from standard input, one a line (see Commands.cs).
// End of input is "quit".
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.RegisterAll();
		try
		{
			Host.Start(args.Length > 0 ? args[0] : "Splash");
		}
		catch (ArgumentException e)
		{
			Console.WriteLine("error: " + e.Message);
			return 1;
		}
		bool echo = Console.IsInputRedirected;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line);
			if (!Commands.Run(line, Console.Out)) return 0;
		}
		Commands.Run("quit", Console.Out);
		return 0;
	}
}
