using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the game as the example does, in this process, and types commands into it.
public static class Game
{
	static StringWriter log;

	public static void Start (bool keepPrefs = false)
	{
		Network.Disconnect ();
		if (!keepPrefs) {
			File.Delete (PlayerPrefs.File);
			foreach (string shot in Directory.GetFiles (".", "screenshot*.png"))
				File.Delete (shot);
		}
		PlayerPrefs.Reload ();
		HouseRacers.playerselectedcar = 1;
		HouseRacers.playerselectedlevel = HouseRacersLevels.LivingRoom;
		HouseRacers.numLaps = 2;
		HouseRacers.numAIoponents = 5;
		menu.netplayers.Clear ();
		Engine.quit = false;
		Engine.Output = log = new StringWriter ();
		foreach (string key in new[] { "up", "down", "left", "right", "space" })
			Engine.Command ("release " + key);
		Scenes.Register ();
		Application.LoadLevel ("intro");
		Engine.Frame ();
	}

	// the output of the commands, screens and logs
	public static string Do (params string[] commands)
	{
		log.GetStringBuilder ().Clear ();
		foreach (string c in commands)
			Engine.Command (c);
		return log.ToString ();
	}

	public static bool Shows (string control) { return GUI.screen.Any (l => l.Contains (control)); }

	public static void Trial () { Do ("click Trial", "click Ok"); }

	// the full game, begun behind the licence check: the test itself sets the menu past it
	public static void Licensed ()
	{
		Set (Find<menu> (), "activemenu", menus.intro);
		Do ("show");
	}

	public static void Race (int laps, int opponents)
	{
		Trial ();
		HouseRacers.numLaps = laps;
		HouseRacers.numAIoponents = opponents;
		Do ("click Single Player", "click OK", "click Ok!", "type Tester", "click Go!");
	}

	public static T Find<T> () where T : Component { return (T)Object.FindObjectOfType (typeof(T)); }

	public static object Get (object o, string field)
	{
		return o.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue (o);
	}

	public static void Set (object o, string field, object value)
	{
		o.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (o, value);
	}
}
