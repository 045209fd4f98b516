using System;
using UnityEngine;

/// <summary>
/// Starts the game in the host: reads commands from standard input, one a line, until its end or
/// until the game quits. Options: --prefs FILE (the PlayerPrefs file, default playerprefs.txt),
/// --seed N (a fixed seed for chance).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = "playerprefs.txt";
		int? seed = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
		}
		var host = new Host(Console.Out, prefs, seed);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) host.Run(line);
	}
}
