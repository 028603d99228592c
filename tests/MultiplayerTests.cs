using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The server is this process's game; the client is a second game process (tests/peer) on this machine.
public class MultiplayerTests : IDisposable
{
	class Peer : IDisposable
	{
		Process process;
		StringBuilder output = new StringBuilder ();
		int seen;

		public Peer ()
		{
			string dir = Directory.CreateTempSubdirectory ("peer").FullName;
			string build = AppContext.BaseDirectory.TrimEnd ('/');
			string config = Path.GetFileName (Path.GetDirectoryName (build));
			ProcessStartInfo start = new ProcessStartInfo ("dotnet", Path.Combine (build, "../../../peer/bin", config, "net10.0/peer.dll"));
			start.WorkingDirectory = dir;
			start.RedirectStandardInput = start.RedirectStandardOutput = true;
			process = Process.Start (start);
			process.OutputDataReceived += (s, e) => {
				lock (output)
					output.AppendLine (e.Data);
			};
			process.BeginOutputReadLine ();
		}

		public void Do (params string[] commands)
		{
			foreach (string c in commands)
				process.StandardInput.WriteLine (c);
		}

		// runs frames here and on the server until the output shows the text
		public void Until (string text)
		{
			for (int i = 0; i < 300; i++) {
				lock (output) {
					int at = output.ToString ().IndexOf (text, seen);
					if (at >= 0) {
						seen = at + text.Length;
						return;
					}
				}
				Do ("wait 0.1");
				Game.Do ("wait 0.1");
				Thread.Sleep (30);
			}
			lock (output)
				throw new Exception ("the client never showed " + text + ":\n" + output.ToString ().Substring (Math.Max (0, output.Length - 3000)));
		}

		public void Dispose ()
		{
			Do ("quit");
			if (!process.WaitForExit (5000))
				process.Kill ();
		}
	}

	Peer client;

	public void Dispose ()
	{
		if (client != null)
			client.Dispose ();
		Network.Disconnect ();
	}

	// runs frames here and on the client until the server shows the control
	void ServerUntil (string control)
	{
		for (int i = 0; i < 300 && !Game.Shows (control); i++) {
			Game.Do ("wait 0.1");
			if (client != null)
				client.Do ("wait 0.1");
			Thread.Sleep (30);
		}
		Assert.True (Game.Shows (control), string.Join ("\n", GUI.screen));
	}

	// the server "Host" creates a one-lap Living Room game; the client "Guest" joins it, both behind the licence check
	void Lobby ()
	{
		Game.Start ();
		Game.Licensed ();
		HouseRacers.numLaps = 1;
		Game.Do ("click Multi Player", "click Create", "click OK", "click Ok!", "type Host", "click Ok");
		Assert.True (Game.Shows ("box \"Clients connected 0\""));
		client = new Peer ();
		client.Do ("click Options", "click 460 392", "type 127.0.0.1", "click OK");
		client.Do ("click Multi Player", "click Join", "click OK", "type Guest", "click Ok");
		client.Until ("label \"Server Name = Host\"");
		ServerUntil ("label \"Guest\"");
	}

	[Fact]
	public void ClientsJoinTheLobbyGetReadyAndGoLoadsTheLevelOnEveryPeer ()
	{
		Lobby ();
		Assert.True (Game.Shows ("box \"Clients connected 1\""));
		Assert.True (Game.Shows ("label \"Guest\""));
		client.Until ("label \"Level = Living Room\"");
		client.Until ("label \"Laps = 1\"");
		client.Until ("label \"Version = 103\"");

		Game.Do ("click Go!");
		Assert.True (Game.Shows ("box \"Clients connected 1\""));
		TcpClient[] more = new TcpClient[4];
		for (int i = 0; i < 4; i++)
			more [i] = new TcpClient ("127.0.0.1", HouseRacers.networkport);
		string log = "";
		for (int i = 0; i < 100 && log.Split ("connected from").Length < 5; i++) {
			log += Game.Do ("wait 0.1");
			Thread.Sleep (30);
		}
		more [3].ReceiveTimeout = 5000;
		StreamReader fifth = new StreamReader (more [3].GetStream ());
		while (fifth.ReadLine () != null) {
		}
		Assert.Equal (4, Network.connections.Length);

		// each client of this machine is listed on its own, and Guest's ready is Guest's alone
		client.Do ("click Ready!");
		ServerUntil ("label \"ready\"");
		Assert.True (Game.Shows ("box \"Clients connected 4\""));
		Assert.Equal (3, GUI.screen.Count (l => l.Contains ("label \"not ready\"")));
		foreach (TcpClient c in more)
			c.Close ();
		ServerUntil ("box \"Clients connected 1\"");
		Assert.Contains ("Loaded level livingroom", Game.Do ("click Go!"));
		client.Until ("Loaded level livingroom");
	}

	[Fact]
	public void ClientExitDisconnectsAndTheServerDropsThePlayer ()
	{
		Lobby ();
		client.Do ("click Exit");
		ServerUntil ("box \"Clients connected 0\"");
	}

	[Fact]
	public void TheRaceSharesNamesStartPositionsAndFinishTimesUntilTheServerLeaves ()
	{
		Lobby ();
		client.Do ("click Ready!");
		ServerUntil ("label \"ready\"");
		Game.Do ("click Go!");
		client.Until ("Loaded level livingroom");
		client.Do ("wait 8.5");
		Game.Do ("wait 8.5");
		client.Until ("label \"Host\"");
		client.Until ("label \"Guest\"");
		Assert.True (Game.Shows ("label \"Host\"") && Game.Shows ("label \"Guest\""));
		Assert.Equal (GameObject.Find ("startpoint1").transform.position, level_logic.raceplayercar.transform.position);
		client.Do ("where");
		client.Until ("car at startpoint2");

		client.Do ("hold up", "hold right");
		Game.Do ("hold up", "hold right", "wait 20");
		client.Do ("wait 20");
		client.Until ("box \"Highscore\"");
		ServerUntil ("box \"Highscore\"");
		ServerUntil ("Guest  ");
		Assert.True (Game.Shows ("Host  "));
		client.Until ("Host  ");

		// the in-game menu's Exit, by its place: the highscore's Exit, drawn first, only loads the intro
		Game.Do ("key escape", "click 500 450");
		client.Until ("label \"Lost connexion to server\"");
		client.Do ("click Ok");
		client.Until ("Loaded level intro");
	}
}
