// Test helper: starts the game as the example does, then, as a test, sets the menu behind the licence check
// (to the main menu of the full game) and runs the player loop on commands from standard input; "where" prints
// the start point nearest to the player's race car.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class peer
{
	public static void Main ()
	{
		Scenes.Register ();
		Application.LoadLevel ("intro");
		// One frame runs so that the loaded scene's menu exists before it is looked up.
		Engine.Frame ();
		menu m = (menu)UnityEngine.Object.FindObjectOfType (typeof(menu));
		// activemenu is private and set by its name. A rename makes GetField return null, and the
		// call fails at run time.
		typeof(menu).GetField ("activemenu", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (m, menus.intro);
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null && line != "quit")
			if (line == "where")
				Console.WriteLine ("car at " + Enumerable.Range (1, 6).Select (i => GameObject.Find ("startpoint" + i)).OrderBy (p => (p.transform.position - level_logic.raceplayercar.transform.position).magnitude).First ().name);
			else
				Engine.Command (line);
		Network.Disconnect ();
	}
}
