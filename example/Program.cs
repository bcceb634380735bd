// The start: builds the arena and runs the input lines from standard input (see Arena.Run),
// printing the players, pickupables and wave after each; then one camera frame.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		var arena = new Arena();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.StartsWith("#"))
			{
				Console.WriteLine(line);
				continue;
			}
			Console.WriteLine("> " + line);
			arena.Run(line);
			arena.Print();
		}
		Engine.Render(arena.Camera);
	}
}
