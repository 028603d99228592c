using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void AWrongKeyIsInvalidAndItsOkQuits ()
	{
		Game.Start ();
		Assert.True (Game.Shows ("box \"License\""));
		Game.Do ("type ZALRERA-AAA-KKK-444", "click Ok");
		Assert.True (Game.Shows ("box \"License Invalid\""));
		Game.Do ("click Ok");
		Assert.True (Engine.quit);
	}

	[Theory]
	[InlineData ("ABC")]					// not three dashes
	[InlineData ("ZALRERA-M-X-T-4")]		// four dashes
	[InlineData ("ZALRERA-AAA-X-T")]		// second part decodes to 0
	[InlineData ("ZALRERA-M-KKK-T")]		// third part decodes to 0
	[InlineData ("ZALRERA-M-X-444")]		// fourth part decodes to 0
	[InlineData ("ZALRERA-M-X-T")]			// parts are not multiples of 23, 19, 15
	[InlineData ("HOUSERA-M-X-T")]			// wrong prefix
	public void KeysThatFailTheLicenceRules (string key)
	{
		Assert.False (new license ().verify (key));
	}

	[Fact]
	public void TrialShowsTheNoticeThenTheMenuInTrial ()
	{
		Game.Start ();
		Game.Do ("click Trial");
		Assert.True (Game.Shows ("label \"Game is running in trial mode, features are disabled\""));
		Game.Do ("click Ok");
		Assert.True (Game.Shows ("button \"Multi Player\" (452,329,120,20) disabled"));
		Assert.True (Game.Shows ("label \"v.103\""));
		Assert.True (Game.Shows ("box \"Trial Mode\" (20,618,140,60)"));
		Assert.Contains ("OpenURL http://www.houseracers.example/houseracers.html", Game.Do ("click Buy Now"));
		Assert.Contains ("OpenURL http://www.houseracers.example ", Game.Do ("click www.houseracers.example"));
	}

	[Fact]
	public void OptionsToggleFullScreenAndKeepTheServerIP ()
	{
		Game.Start ();
		Game.Trial ();
		Game.Do ("click Options", "click Full screen");
		Assert.True (Screen.fullScreen);
		Assert.True (Game.Shows ("toggle \"Full screen\" (452,354,200,20) on"));
		Game.Do ("click Full screen", "click 460 392", "type racer-host", "click OK");
		Assert.False (Screen.fullScreen);
		Assert.True (Game.Shows ("button \"Single Player\""));

		Game.Start (true);
		Game.Trial ();
		Game.Do ("click Options");
		Assert.True (Game.Shows ("textfield \"racer-host\""));
	}

	[Fact]
	public void CarSelectionTurnsTheCarAndCyclesOneToSix ()
	{
		Game.Start ();
		Game.Trial ();
		Game.Do ("click Single Player", "wait 1");
		menu m = Game.Find<menu> ();
		Vector3 six = m.car6.transform.position;
		Assert.Equal (m.showroom.position, m.car1.transform.position);
		Assert.InRange (m.car1.transform.eulerAngles.y, 19, 21);
		Game.Do ("click Prev Car");
		Assert.Equal (6, HouseRacers.playerselectedcar);
		Assert.True (Game.Shows ("button \"OK\" (462,658,100,20) disabled"));
		Assert.Equal (new Vector3 (-20, 0, 10), m.car1.transform.position);
		Game.Do ("click Next Car");
		Assert.Equal (six, m.car6.transform.position);
		Assert.Equal (1, HouseRacers.playerselectedcar);
		Game.Do ("click OK");
		Assert.True (Game.Shows ("box \"Select Level\""));
	}

	[Fact]
	public void LevelSelectionSetsOpponentsLapsAndTheLevel ()
	{
		Game.Start ();
		Game.Trial ();
		Game.Do ("click Single Player", "click OK", "click 412 593", "click 575 593");
		Assert.Equal (3, HouseRacers.numAIoponents);
		Assert.Equal (3, HouseRacers.numLaps);
		Assert.True (Game.Shows ("button <logo_livingroom> (793.6,251,128,128)"));
		Game.Do ("click <logo_pool_off>");
		Assert.True (Game.Shows ("label \"Pool\""));
		Assert.True (Game.Shows ("button <logo_pool> (102.4,251,128,128)"));
		Assert.True (Game.Shows ("button \"Ok!\" (462,658,100,20) disabled"));
		Game.Do ("click <logo_livingroom_off>", "click Exit");
		Assert.True (Game.Shows ("button \"Single Player\""));
	}

	[Fact]
	public void GoSavesThePlayerNameAndLoadsTheLevel ()
	{
		Game.Start ();
		Game.Trial ();
		Game.Do ("click Single Player", "click OK", "click Ok!", "type Speedy");
		Assert.Contains ("Loaded level livingroom", Game.Do ("click Go!"));
		Game.Start (true);
		Assert.Equal ("Speedy", HouseRacers.playername);
	}

	[Fact]
	public void AboutAndExit ()
	{
		Game.Start ();
		Game.Trial ();
		Game.Do ("click About");
		Assert.True (Game.Shows ("label \"Sam Porter\""));
		Game.Do ("click Ok", "click Exit");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void F9WritesNumberedScreenshotsWithoutOverwriting ()
	{
		Game.Start ();
		File.WriteAllText ("screenshot1.png", "keep");
		Game.Do ("key f9", "key f9");
		Assert.Equal ("keep", File.ReadAllText ("screenshot1.png"));
		Assert.Equal (3, Directory.GetFiles (".", "screenshot*.png").Length);
	}

	[Fact]
	public void AContinuedSkidmarkJoinsItsSectionAndAFreshOneDoesNot ()
	{
		Game.Start ();
		GameObject go = new GameObject ("marks");
		Mesh mesh = ((MeshFilter)go.AddComponent (typeof(MeshFilter))).mesh = new Mesh ();
		Skidmarks marks = (Skidmarks)go.AddComponent (typeof(Skidmarks));
		int first = marks.AddSkidMark (new Vector3 (0, 0, 0), Vector3.up, 1, -1);
		marks.AddSkidMark (new Vector3 (2, 0, 0), Vector3.up, 0.5f, first);
		marks.AddSkidMark (new Vector3 (9, 0, 9), Vector3.up, 1, -1);
		Game.Do ("show");
		Assert.Equal (4, mesh.vertices.Length);
		Assert.Equal (6, mesh.triangles.Length);
		Assert.Equal (0.3f, (mesh.vertices [0] - mesh.vertices [1]).magnitude, 3);
		Assert.Equal (2, mesh.vertices [2].x);
	}
}
