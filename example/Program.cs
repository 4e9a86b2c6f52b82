// The start: takes the device from the arguments, loads the lobby and plays the actions read from
// standard input until it ends or the game quits. The line forms are in README.md.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Session.Start(args);
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				string shown = Session.Do(line);
				if (shown != null) Console.WriteLine(shown);
			}
			catch (Exception e)
			{
				Console.WriteLine("cannot do '" + line + "': " + e.Message);
			}
		}
	}
}
