// The host's part of the scenes: builds "intro" and the race tracks from House Racers' scripts. Art and sound are
// blank placeholders (textures with a size, clips with a length).
using UnityEngine;

public static class Scenes
{
	public static readonly string[] tracks = { "pool", "garden", "attic", "livingroom", "hills", "race2" };

	// the track: the start line, checkpoints 1..n and the waypoints lie round a loop that a car driving at full
	// throttle and full lock follows from the start grid
	static readonly Vector3 loopCentre = new Vector3 (-5, 0, -40);
	const float loopRadius = 40;
	const int numCheckpoints = 4;

	public static void Register ()
	{
		Engine.AddLevel ("intro", Intro);
		foreach (string t in tracks)
			Engine.AddLevel (t, Race);
	}

	static Texture2D Image (string name, int w, int h)
	{
		Texture2D t = new Texture2D (w, h);
		t.name = name;
		return t;
	}

	static AudioClip Sound (string name, float seconds) { return AudioClip.Create (name, (int)(seconds * 44100), 1, 44100, false); }

	static GameObject Thing (string name, Vector3 pos, Transform parent)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.position = pos;
		return go;
	}

	static void Intro ()
	{
		GameObject go = new GameObject ("menu");
		go.AddComponent (typeof(AudioSource));
		go.AddComponent (typeof(NetworkView));
		menu m = (menu)go.AddComponent (typeof(menu));
		m.BriveRaLogo = Image ("BriveRaLogo", 256, 128);
		m.logo_pool = Image ("logo_pool", 128, 128);
		m.logo_garden = Image ("logo_garden", 128, 128);
		m.logo_attic = Image ("logo_attic", 128, 128);
		m.logo_livingroom = Image ("logo_livingroom", 128, 128);
		m.logo_hills = Image ("logo_hills", 128, 128);
		m.logo_race2 = Image ("logo_race2", 128, 128);
		m.logo_pool_off = Image ("logo_pool_off", 128, 128);
		m.logo_garden_off = Image ("logo_garden_off", 128, 128);
		m.logo_attic_off = Image ("logo_attic_off", 128, 128);
		m.logo_livingroom_off = Image ("logo_livingroom_off", 128, 128);
		m.logo_hills_off = Image ("logo_hills_off", 128, 128);
		m.logo_race2_off = Image ("logo_race2_off", 128, 128);
		m.showroom = Thing ("showroom", new Vector3 (0, 0, 0), null).transform;
		m.car1 = Thing ("showroom car1", new Vector3 (-20, 0, 10), null);
		m.car2 = Thing ("showroom car2", new Vector3 (-12, 0, 10), null);
		m.car3 = Thing ("showroom car3", new Vector3 (-4, 0, 10), null);
		m.car4 = Thing ("showroom car4", new Vector3 (4, 0, 10), null);
		m.car5 = Thing ("showroom car5", new Vector3 (12, 0, 10), null);
		m.car6 = Thing ("showroom car6", new Vector3 (20, 0, 10), null);
		m.click = Sound ("click", 0.2f);

		GameObject music = new GameObject ("music");
		music_1track mt = (music_1track)music.AddComponent (typeof(music_1track));
		mt.loopmusic = Sound ("music_intro_loop", 60);
		mt.parent = music;
	}

	static Vector3 OnLoop (float degrees)
	{
		return loopCentre + Quaternion.AngleAxis (degrees, Vector3.up) * new Vector3 (0, 0, loopRadius);
	}

	static GameObject Trigger (string name, Vector3 pos, float size)
	{
		GameObject go = Thing (name, pos, null);
		BoxCollider box = (BoxCollider)go.AddComponent (typeof(BoxCollider));
		box.isTrigger = true;
		box.size = new Vector3 (size, 4, size);
		return go;
	}

	static void Race ()
	{
		GameObject gui = new GameObject ("gamegui");
		((gamegui)gui.AddComponent (typeof(gamegui))).style1 = new GUIStyle ();

		GameObject level = new GameObject ("level");
		level.AddComponent (typeof(NetworkView));
		level_logic l = (level_logic)level.AddComponent (typeof(level_logic));
		l.globalguistyle = gui;
		Transform[] starts = new Transform[6];
		for (int i = 0; i < 6; i++)
			starts [i] = Thing ("startpoint" + (i + 1), new Vector3 (-5 * (i / 2), 0, i % 2 == 0 ? 2.5f : -2.5f), level.transform).transform;
		l.startpoint1 = starts [0];
		l.startpoint2 = starts [1];
		l.startpoint3 = starts [2];
		l.startpoint4 = starts [3];
		l.startpoint5 = starts [4];
		l.startpoint6 = starts [5];
		string[] drivers = { "Rusty", "Blaze", "Turbo", "Dusty", "Zippy", "Nitro" };
		l.car1prefab = Car ("car1", null);
		l.car2prefab = Car ("car2", null);
		l.car3prefab = Car ("car3", null);
		l.car4prefab = Car ("car4", null);
		l.car5prefab = Car ("car5", null);
		l.car6prefab = Car ("car6", null);
		l.car1ai = Car ("car1 ai", drivers [0]);
		l.car2ai = Car ("car2 ai", drivers [1]);
		l.car3ai = Car ("car3 ai", drivers [2]);
		l.car4ai = Car ("car4 ai", drivers [3]);
		l.car5ai = Car ("car5 ai", drivers [4]);
		l.car6ai = Car ("car6 ai", drivers [5]);

		GameObject light = new GameObject ("semafor");
		semafor s = (semafor)light.AddComponent (typeof(semafor));
		s.parent = light;
		s.semafor_rosu = Image ("semafor_rosu", 64, 160);
		s.semafor_galben = Image ("semafor_galben", 64, 160);
		s.semafor_verde = Image ("semafor_verde", 64, 160);
		s.semafor_beep = Sound ("semafor_beep", 0.5f);

		GameObject marks = new GameObject ("Skidmarks");
		((MeshFilter)marks.AddComponent (typeof(MeshFilter))).mesh = new Mesh ();
		marks.AddComponent (typeof(Skidmarks));

		GameObject waypoints = Thing ("Waypoints", loopCentre, null);
		waypoints.AddComponent (typeof(DrawWaypointGizmo));
		for (int i = 1; i <= 12; i++)
			Thing ("waypoint" + i, OnLoop (i * 30), waypoints.transform);

		Trigger ("checkpoint_startfinish", OnLoop (0), 24).AddComponent (typeof(checkpoint_startfinish));
		for (int i = 1; i <= numCheckpoints; i++)
			((checkpoint)Trigger ("checkpoint" + i, OnLoop (i * 360 / (numCheckpoints + 1)), 24).AddComponent (typeof(checkpoint))).checkpoint_number = i;
		Trigger ("water", new Vector3 (62, 0, 5), 30).AddComponent (typeof(water_trigger));

		new GameObject ("camera").AddComponent (typeof(car_camera));
		new GameObject ("ingamemenu").AddComponent (typeof(ingamemenu));
		GameObject music = new GameObject ("music");
		music_2tracks mt = (music_2tracks)music.AddComponent (typeof(music_2tracks));
		mt.intromusic = Sound ("music_race_intro", 8);
		mt.loopmusic = Sound ("music_race_loop", 60);
		mt.parent = music;
	}

	// a car facing +x on its four wheels, with the collider child that the triggers know ("playercar");
	// the player's full lock turns round the loop, the AI's steering can turn tighter
	static GameObject Car (string name, string driver)
	{
		GameObject go = new GameObject (name);
		go.AddComponent (typeof(Rigidbody));
		go.AddComponent (typeof(NetworkView));
		AudioSource engine = (AudioSource)go.AddComponent (typeof(AudioSource));
		engine.clip = Sound ("engine", 1);
		engine.loop = true;
		GameObject[] wheels = new GameObject[4];
		string[] names = { "wheelFR", "wheelFL", "wheelBR", "wheelBL" };
		for (int i = 0; i < 4; i++) {
			wheels [i] = Thing (names [i], new Vector3 (i < 2 ? 1.3f : -1.3f, 0.4f, i % 2 == 0 ? -0.8f : 0.8f), go.transform);
			Mesh tyre = new Mesh ();
			tyre.vertices = new Vector3[] { new Vector3 (-0.4f, -0.4f, -0.15f), new Vector3 (0.4f, 0.4f, 0.15f) };
			((MeshFilter)wheels [i].AddComponent (typeof(MeshFilter))).mesh = tyre;
		}
		GameObject body = Thing ("collider", new Vector3 (0, 0.8f, 0), go.transform);
		body.tag = "playercar";
		((BoxCollider)body.AddComponent (typeof(BoxCollider))).size = new Vector3 (4, 1.2f, 2);
		if (driver == null) {
			car c = (car)go.AddComponent (typeof(car));
			c.wheelFR = wheels [0];
			c.wheelFL = wheels [1];
			c.wheelBR = wheels [2];
			c.wheelBL = wheels [3];
			c.maxSteerAngle = 3.7f;
		} else {
			car_ai c = (car_ai)go.AddComponent (typeof(car_ai));
			c.wheelFR = wheels [0];
			c.wheelFL = wheels [1];
			c.wheelBR = wheels [2];
			c.wheelBL = wheels [3];
			c.ai_name = driver;
			c.maxSteerAngle = 10;
		}
		return Engine.Prefab (go);
	}
}
