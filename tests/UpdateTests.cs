using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class UpdateTests : IDisposable
{
	/// <summary>
	/// Clears http_proxy so that later tests do not send their HTTP through a port that is gone.
	/// </summary>
	public void Dispose () { Environment.SetEnvironmentVariable ("http_proxy", null); }

	// Update on the trial menu, with the game's HTTP going through http_proxy at this port
	static void CheckThrough (int port)
	{
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + port);
		Game.Start ();
		Game.Trial ();
		Game.Do ("click Update", "show");
	}

	[Fact]
	public void ANewerVersionIsOfferedAndUpdateNowOpensTheSiteAndQuits ()
	{
		// The port that update_server.Start returns is the one the proxy setting points at.
		CheckThrough (update_server.Start (0, "<HouseRacers><version>104</version></HouseRacers>"));
		Assert.True (Game.Shows ("label \"Update v.104 available.\""));
		Game.Do ("click Later");
		Assert.True (Game.Shows ("button \"Single Player\""));
		Game.Do ("click Update", "show");
		Assert.Contains ("OpenURL http://www.houseracers.example ", Game.Do ("click Update Now"));
		Assert.True (Engine.quit);
	}

	[Fact]
	public void TheSameVersionIsNoUpdate ()
	{
		// Version 103 is not offered, while 104 is.
		CheckThrough (update_server.Start (0, "<HouseRacers><version>103</version></HouseRacers>"));
		Assert.True (Game.Shows ("label \"No update available or no internet connexion\""));
		Game.Do ("click Ok");
		Assert.True (Game.Shows ("button \"Single Player\""));
	}

	[Fact]
	public void NoServerIsNoUpdate ()
	{
		// Binds a free port and then releases it. Nothing listens there, so the update check finds
		// no server.
		TcpListener closed = new TcpListener (IPAddress.Loopback, 0);
		closed.Start ();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop ();
		CheckThrough (port);
		Assert.True (Game.Shows ("label \"No update available or no internet connexion\""));
	}
}
