// The host's part: builds the scene asked for (default MainMenu) and takes typed commands on standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		SceneList.RegisterAll();
		string scene = args.Length > 0 ? args[0] : "MainMenu";
		if (!Host.SceneNames.Contains(scene))
		{
			Console.Out.WriteLine("no scene " + scene + "; the scenes are: " + string.Join(" ", Host.SceneNames));
			return 2;
		}
		var commands = new Commands(Console.Out);
		// `pref` lines before any other command are the device's saved prefs: set before the scene starts
		string line;
		while ((line = Console.ReadLine()) != null && (line.Trim().Length == 0 || line.TrimStart().StartsWith("pref ")))
			commands.Run(line);
		// the first frame runs with the first command
		Host.LoadScene(scene);
		while (line != null && commands.Run(line))
			line = Console.ReadLine();
		return 0;
	}
}
