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
		// the first frame runs with the first command
		Host.LoadScene(scene);
		var commands = new Commands(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!commands.Run(line)) break;
		return 0;
	}
}
