using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Loads the menu, then runs the commands read from standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		foreach (var arg in args)
		{
			var size = arg.Split('x');
			int width, height;
			if (arg == "mobile")
				Scenes.mobile = true;
			else if (size.Length == 2 && int.TryParse(size[0], out width) && int.TryParse(size[1], out height))
			{
				Screen.width = width;
				Screen.height = height;
			}
			else
				Console.WriteLine("unknown argument: " + arg);
		}
		Scenes.Register();
		Engine.Load(0);
		Engine.Step(Commands.Frame);
		string line;
		while ((line = Console.ReadLine()) != null)
			Commands.Run(line);
	}
}
