// The start: loads scene 0, then reads the player's commands from standard input, a command a line;
// at the end of the input it quits, so every object is destroyed and the progress is saved.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "PersistentData");
		string line;
		while ((line = Console.ReadLine()) != null) Host.Run(line);
		Engine.Quit();
	}
}
