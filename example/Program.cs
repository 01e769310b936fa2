// The host's part: starts a scene (Intro by default), then runs one typed command a line until
// the input ends or the game quits, and ends the application as the engine would.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "Intro");
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			Host.Run(line);
		}
		Engine.Quit();
	}
}
