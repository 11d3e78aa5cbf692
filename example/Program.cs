// The start: plays the game from standard input, one command a line (see README); --log shows the game's log on standard error.
using System;
using UnityEngine;

public static class Program {
	public static void Main (string[] args) {
		if (Array.IndexOf(args, "--log") >= 0) {
			Debug.output = Console.Error;
		}
		var host = new Host(Console.Out);
		host.Start();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			try {
				host.Execute(line);
			} catch (Exception e) {
				// As the engine does, an error in the game's code is logged and play goes on.
				Debug.Log(e);
			}
		}
	}
}
