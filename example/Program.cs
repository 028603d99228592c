// The start: does the host's part for House Racers. It builds the scenes, loads "intro" and runs the engine
// stand-in's player loop on commands typed one a line (see README).
using System;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Scenes.Register ();
		Application.LoadLevel ("intro");
		Engine.Run (Console.In);
	}
}
