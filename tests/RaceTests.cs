using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	static GameObject Player { get { return level_logic.raceplayercar; } }

	static Transform Part (string name)
	{
		return Player.GetComponentsInChildren (typeof(Transform)).Cast<Transform> ().First (t => t.name == name);
	}

	/// <summary>
	/// Polls in 0.1 s steps at most 400 times, so it gives up after 40 s of game time. It returns
	/// the log either way, so a caller that needs the text must assert on it.
	/// </summary>
	static string WaitFor (string text)
	{
		string log = "";
		for (int i = 0; i < 400 && !log.Contains (text); i++)
			log += Game.Do ("wait 0.1");
		return log;
	}

	[Fact]
	public void CarsStandOnDistinctStartPointsAndTheCameraFollows ()
	{
		Game.Start ();
		Game.Race (1, 3);
		Game.Do ("wait 2");
		Vector3[] starts = Enumerable.Range (1, 6).Select (i => GameObject.Find ("startpoint" + i).transform.position).ToArray ();
		// Each start-line car maps to the index of the start point within 0.1 of it, or to -1.
		// Counting distinct non-negative indices checks that four cars stand on four different
		// points.
		int[] used = level_logic.startlinecars.Select (c => System.Array.FindIndex (starts, s => (s - c.transform.position).magnitude < 0.1f)).ToArray ();
		Assert.Equal (4, used.Distinct ().Count (i => i >= 0));
		Assert.Same (Player.transform, car_camera.target);
		Assert.InRange ((GameObject.Find ("camera").transform.position - Player.transform.position).magnitude, 8, 12);
	}

	[Fact]
	public void TheSemaforGoesRedYellowGreenWithBeepsThenTheRaceStarts ()
	{
		Game.Start ();
		Game.Race (1, 1);
		Game.Do ("hold up", "wait 3");
		Assert.True (Game.Shows ("label <semafor_rosu>"));
		// Speed stays zero to three decimals while the first light shows, even with up held.
		Assert.Equal (0, Player.rigidbody.velocity.magnitude, 3);
		Assert.Contains ("audio: semafor_beep", Game.Do ("wait 1.5"));
		Assert.True (Game.Shows ("label <semafor_galben>"));
		Assert.Contains ("audio: semafor_beep", Game.Do ("wait 2"));
		Assert.True (Game.Shows ("label <semafor_verde>"));
		Assert.Contains ("RACE ON!", Game.Do ("wait 2"));
		Assert.False (Game.Shows ("semafor"));
		Assert.True (Player.rigidbody.velocity.magnitude > 1);
	}

	[Fact]
	public void ARaceOfTwoLapsRunsThroughTheCheckpointsToTheHighscore ()
	{
		Game.Start ();
		Game.Race (2, 2);
		Game.Do ("hold up", "hold right", "wait 8.5");
		Assert.True (Game.Shows ("label \"Next checkpoint 1\""));
		Assert.True (Game.Shows ("label \"Lap 1/2\""));
		Assert.True (Game.Shows ("label \"Time "));
		WaitFor ("Car: car1 StartFinish");
		Assert.True (Game.Shows ("label \"Lap 2/2\""));
		Assert.False (Game.Shows ("Highscore"));
		WaitFor ("Car: car1 checkpoint 4");
		Assert.True (Game.Shows ("label \"Next checkpoint Finish\""));
		Game.Do ("wait 8");
		Assert.True (Game.Shows ("box \"Highscore\""));
		Assert.True (Game.Shows ("Tester"));
		// Three highscore rows are still "none" and three hold names, the player's among them.
		Assert.Equal (3, GUI.screen.Count (l => l.Contains ("none")));
		Assert.Equal (3, new[] { "Tester", "Rusty", "Blaze", "Turbo", "Dusty", "Zippy", "Nitro" }.Count (n => Game.Shows (n)));
		Assert.Contains ("Loaded level intro", Game.Do ("click Exit"));
	}

	[Fact]
	public void CheckpointsCountInOrderAndALapNeedsTheLastOne ()
	{
		Game.Start ();
		Game.Race (2, 1);
		Game.Do ("wait 1");
		checkpoint_handle h = Player.GetComponent<checkpoint_handle> ();
		Assert.Equal (0, h.lastcheckpoint);
		// Checkpoint 2 before checkpoint 1 is ignored: lastcheckpoint only advances one step at a
		// time.
		h.Checkpoint (2, Vector3.zero, Quaternion.identity);
		Assert.Equal (0, h.lastcheckpoint);
		h.Checkpoint (1, Vector3.zero, Quaternion.identity);
		h.Checkpoint (2, Vector3.zero, Quaternion.identity);
		h.Checkpoint (3, Vector3.zero, Quaternion.identity);
		// This crossing counts even though checkpoint 4 was not taken; the later crossings come
		// after checkpoint 4.
		h.StartFinishCheck (Vector3.zero, Quaternion.identity);
		// currentlap is read by its name as a string, so renaming the field breaks this only when
		// the test runs.
		Assert.Equal (1, Game.Get (h, "currentlap"));
		h.Checkpoint (4, Vector3.zero, Quaternion.identity);
		h.StartFinishCheck (Vector3.zero, Quaternion.identity);
		Assert.Equal (2, Game.Get (h, "currentlap"));
		// the next lap needs its checkpoints again, in order
		h.Checkpoint (3, Vector3.zero, Quaternion.identity);
		Assert.Equal (0, h.lastcheckpoint);
		h.StartFinishCheck (Vector3.zero, Quaternion.identity);
		// A crossing without the lap's checkpoints does not finish the race.
		Assert.False (level_logic.displayhighscore);
		for (int i = 1; i <= 4; i++)
			h.Checkpoint (i, Vector3.zero, Quaternion.identity);
		h.StartFinishCheck (Vector3.zero, Quaternion.identity);
		Assert.True (level_logic.displayhighscore);
		Assert.False (Player.GetComponent<car_base> ().raceison);
	}

	[Fact]
	public void TheWaterPutsTheCarBackAtItsLastCheckpoint ()
	{
		Game.Start ();
		Game.Race (1, 1);
		Vector3 start = Part ("collider").position;
		Game.Do ("hold up");
		Assert.Contains ("water collision", WaitFor ("water collision"));
		Vector3 p = Player.transform.position;
		// The car comes back 0 to 6 units along x and 2 to 3 units above where the collider
		// started.
		Assert.InRange (p.x - start.x, 0, 6);
		Assert.InRange (p.y - start.y, 2, 3);
	}

	[Fact]
	public void DrivingAcceleratesBrakesReversesAndSetsTheCarUpright ()
	{
		Game.Start ();
		Game.Race (1, 1);
		Game.Do ("wait 8.5", "hold up", "wait 2");
		Transform wheel = Part ("wheelFL");
		Quaternion turned = wheel.rotation;
		Game.Do ("wait 0.1");
		// The wheel keeps turning while the car drives, so its rotation differs after 0.1 s.
		Assert.NotEqual (turned.eulerAngles, wheel.rotation.eulerAngles);
		Assert.InRange (Player.rigidbody.velocity.magnitude, 10, 14);
		Assert.True (Player.audio.pitch > 1.1f);
		Game.Do ("release up", "hold down", "wait 5");
		Assert.True (Player.rigidbody.velocity.x < -1);
		Game.Do ("release down", "hold space", "wait 3");
		Assert.Equal (0, Player.rigidbody.velocity.x, 1);
		Player.transform.rotation = Quaternion.Euler (30, 50, 20);
		float y = Player.transform.position.y;
		Game.Do ("key r");
		// Key r lifts the car 0.9 to 1 unit and keeps only the yaw: Euler (30, 50, 20) becomes (0,
		// 50, 0).
		Assert.InRange (Player.transform.position.y - y, 0.9f, 1);
		Assert.Equal (new Vector3 (0, 50, 0), Player.transform.eulerAngles);
	}

	[Fact]
	public void HardTurnsAtSpeedLeaveSkidmarks ()
	{
		Game.Start ();
		Game.Race (1, 1);
		Mesh marks = GameObject.Find ("Skidmarks").GetComponent<MeshFilter> ().mesh;
		Game.Do ("hold up", "wait 10");
		// Ten seconds of straight driving leave no marks; only the turn that follows adds
		// vertices.
		Assert.Empty (marks.vertices);
		Game.Do ("hold right", "wait 6");
		Assert.NotEmpty (marks.vertices);
	}

	[Fact]
	public void AICarsDriveRoundGetUnstuckAndFinishIntoTheHighscore ()
	{
		Game.Start ();
		Game.Race (1, 5);
		GameObject stuck = level_logic.startlinecars [1];
		// Kinematic, the car is not moved by physics, so only the unstuck handling can move it.
		// Within 2 s it jumps 5.9 to 6.1 units along z.
		stuck.rigidbody.isKinematic = true;
		Game.Do ("wait 11");
		Vector3 before = stuck.transform.position;
		Game.Do ("wait 2");
		Assert.InRange (stuck.transform.position.z - before.z, 5.9f, 6.1f);
		stuck.rigidbody.isKinematic = false;
		Game.Do ("wait 6");
		// a car that drives on and slows down for a moment is not stuck
		GameObject driving = level_logic.startlinecars [2];
		before = driving.transform.position;
		// Velocity is zeroed for one 0.02 s step only. The car must not be reset, so it moves less
		// than 1 unit.
		driving.rigidbody.velocity = Vector3.zero;
		Game.Do ("wait 0.02");
		Assert.InRange ((driving.transform.position - before).magnitude, 0, 1);
		Game.Do ("wait 24");
		System.Array rows = (System.Array)Game.Get (new highscore (), "m_highscore");
		string[] names = rows.Cast<object> ().Select (r => (string)Game.Get (r, "playername")).ToArray ();
		// All five AI names must be in the highscore, so every AI car finished.
		Assert.Equal (5, names.Intersect (new[] { "Rusty", "Blaze", "Turbo", "Dusty", "Zippy", "Nitro" }).Count ());
	}

	[Fact]
	public void EscapeOpensTheInGameMenu ()
	{
		Game.Start ();
		Game.Race (1, 1);
		Game.Do ("key escape", "click Full screen");
		Assert.True (Screen.fullScreen);
		Game.Do ("click Full screen", "click Return");
		Assert.False (Screen.fullScreen);
		Assert.False (Game.Shows ("box \"Options\""));
		// F9 writes a screenshot.
		Assert.Contains ("Screenshot screenshot", Game.Do ("key f9"));
		Assert.Contains ("Loaded level intro", Game.Do ("key escape", "click Exit"));
	}

	[Fact]
	public void TheRaceMusicPlaysItsIntroThenLoops ()
	{
		Game.Start ();
		AudioSource intro = GameObject.Find ("music").audio;
		Assert.True (intro.loop && intro.isPlaying);
		Game.Race (1, 1);
		AudioSource race = GameObject.Find ("music").audio;
		Assert.Equal ("music_race_intro", race.clip.name);
		// After 8.1 s the intro clip gives way to the loop clip.
		Assert.Contains ("audio: music_race_loop", Game.Do ("wait 8.1"));
		Assert.True (race.loop && race.isPlaying);
	}

	[Fact]
	public void TheWaypointGizmoDrawsASphereAtEveryWaypoint ()
	{
		Game.Start ();
		Game.Race (1, 1);
		GameObject waypoints = GameObject.Find ("Waypoints");
		string log = Game.Do ("show");
		Assert.DoesNotContain ("Gizmo", log);
		// A fresh writer captures only what OnDrawGizmos writes; "show" drew no gizmo.
		Engine.Output = new StringWriter ();
		waypoints.GetComponent<DrawWaypointGizmo> ().OnDrawGizmos ();
		string[] spheres = Engine.Output.ToString ().Split ('\n').Where (l => l.Contains ("radius 1")).ToArray ();
		Assert.Equal (13, spheres.Length);
		// The first sphere sits at the Waypoints object's own position.
		Assert.Contains ("Gizmo sphere at " + waypoints.transform.position, spheres [0]);
	}
}
