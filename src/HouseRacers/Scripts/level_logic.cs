/*
 * Sets up a race scene and drives its HUD and networking. Offline, Start spawns the player's
 * chosen car and the AI cars at start points drawn at random without repeats. Online, every peer
 * broadcasts its name. The server spawns its own car at startpoint1 and sends each client its
 * start slot, and the client then spawns its own car. startcars enables every car on the start
 * list and stamps its starttime. A finish reported through I_Finish is sent to all peers once,
 * from OnGUI, and each peer adds it to its highscore.
 */
using UnityEngine;
using System.Collections.Generic;

public class level_logic : MonoBehaviour
{

	public Transform startpoint1;
	public Transform startpoint2;
	public Transform startpoint3;
	public Transform startpoint4;
	public Transform startpoint5;
	public Transform startpoint6;
	
	/// <summary>
	/// Start fills this with the six start points. Each draw removes one, so no two cars share a
	/// point, and at most six draws can be made.
	/// </summary>
	private List<Transform> startpositions = new List<Transform>(6);
	
	public GameObject car1prefab;
	public GameObject car2prefab;
	public GameObject car3prefab;
	public GameObject car4prefab;
	public GameObject car5prefab;
	public GameObject car6prefab;
	
	public GameObject car1ai;
	public GameObject car2ai;
	public GameObject car3ai;
	public GameObject car4ai;
	public GameObject car5ai;
	public GameObject car6ai;
	
	public GameObject globalguistyle;
	
	/// <summary>
	/// Static, so it outlives scene loads. Start clears it before any car is added.
	/// </summary>
	public static List<GameObject> startlinecars = new List<GameObject>(6);
	
	private List<GameObject> aicars = new List<GameObject>(6);
	
	public static GameObject raceplayercar;
	private checkpoint_handle raceplayercarcheckpoints;
	
	public static bool displayhighscore = false;
	public static bool raceon = false;
	
	
	private static bool i_finishrace = false;
	private static bool i_finishrace_sent = false;
	private static float i_finishrace_time = 0;
	
	// GUI
	public GUIStyle guistyle1;
	
	
	
	private Transform GetRandomStartPosition()
	{
		// The integer overload of Random.Range excludes its upper bound, so n is always a valid
		// index while the list is not empty.
		int n = Random.Range(0,startpositions.Count);
		Transform t = startpositions[n];
		startpositions.RemoveAt(n);
		return t;
	}
	
	private GameObject GetRandomAICar()
	{
		int n = Random.Range(0,aicars.Count);
		GameObject t = aicars[n];
		aicars.RemoveAt(n);
		return t;
	}	
	
	
	private bool blostserver = false;
	
	
	// Use this for initialization
		void Start ()
		{
		
		guistyle1 = ((gamegui) globalguistyle.GetComponent("gamegui")).style1;
		
		
		startpositions.Add (startpoint1);
		startpositions.Add (startpoint2);
		startpositions.Add (startpoint3);
		startpositions.Add (startpoint4);
		startpositions.Add (startpoint5);
		startpositions.Add (startpoint6);
		
		
		aicars.Add (car1ai);
		aicars.Add (car2ai);
		aicars.Add (car3ai);
		aicars.Add (car4ai);
		aicars.Add (car5ai);
		aicars.Add (car6ai);
		
		
		// Static state would otherwise carry cars over from a previous race, and startcars would
		// touch them.
		startlinecars.Clear ();
		
		highscore.init ();
		
		// Any playerselectedcar value outside 1..6 falls back to car1prefab.
		GameObject playercarprefab = car1prefab;
		if (HouseRacers.playerselectedcar == 1)
			playercarprefab = car1prefab;
		if (HouseRacers.playerselectedcar == 2)
			playercarprefab = car2prefab;
		if (HouseRacers.playerselectedcar == 3)
			playercarprefab = car3prefab;
		if (HouseRacers.playerselectedcar == 4)
			playercarprefab = car4prefab;
		if (HouseRacers.playerselectedcar == 5)
			playercarprefab = car5prefab;
		if (HouseRacers.playerselectedcar == 6)
			playercarprefab = car6prefab;
				
		
		// NETWORK MODE - NO SERVER!
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			
			Transform tf = GetRandomStartPosition ();
			
			raceplayercar = (GameObject)Instantiate (playercarprefab);
			raceplayercar.rigidbody.rotation = tf.rotation;
			raceplayercar.rigidbody.position = tf.position;
			
			car_camera.target = raceplayercar.transform;
			
			raceplayercarcheckpoints = (checkpoint_handle)raceplayercar.GetComponent (typeof(checkpoint_handle));
			raceplayercarcheckpoints.playercar = true;
			raceplayercarcheckpoints.guistyle1 = guistyle1;
			
			startlinecars.Add (raceplayercar);
			
			create_aicars ();
		} else
		{
			// Sent to All, so this peer also lists itself, and each peer gains an entry for every
			// name message it receives.
			networkView.RPC("RPC_sendplayername",RPCMode.All,Network.player,HouseRacers.playername);
			
			if (Network.isServer)
			{
			
				Transform tf = startpoint1;
				
				raceplayercar = (GameObject)Network.Instantiate (playercarprefab, Vector3.zero, Quaternion.identity, 0);
				raceplayercar.rigidbody.rotation = tf.rotation;
				raceplayercar.rigidbody.position = tf.position;
				
				car_camera.target = raceplayercar.transform;
				
				raceplayercarcheckpoints = (checkpoint_handle)raceplayercar.GetComponent (typeof(checkpoint_handle));
				raceplayercarcheckpoints.playercar = true;
				raceplayercarcheckpoints.guistyle1 = guistyle1;
				
				startlinecars.Add (raceplayercar);
				
				for (int i=0;i<menu.netplayers.Count;i++)
				{
					// Clients are numbered from 2 because the server's own car holds startpoint1.
					// Only the client whose NetworkPlayer matches acts on the message.
					networkView.RPC("RPC_AssignStartPosition",RPCMode.Others,menu.netplayers[i].netplayer,i+2);
				}
			}
			
		}	
		
		// Static flags persist across scene loads, so they are reset for each race.
		displayhighscore = false;
		raceon = false;
		i_finishrace = false;
		i_finishrace_sent = false;
		Debug.Log("Race=" + raceon);
	}
	
	
	
	
	private void create_aicars ()
	{
		// The player car already used one start point, so only five remain for AI cars.
		for (int i=0;i<HouseRacers.numAIoponents;i++)
		{
			GameObject tc = (GameObject)Instantiate(GetRandomAICar());
			Transform tf = GetRandomStartPosition ();
			tc.rigidbody.rotation = tf.rotation;
			tc.rigidbody.position = tf.position;
			
			startlinecars.Add(tc);
		}
	}
	
	
	
	// Update is called once per frame
		void Update ()
		{
		
		}
	
	
	
	
	
	void OnGUI ()
	{
		if (raceon == true)
		{
			raceplayercarcheckpoints.DrawStats ();
			
			drawPlayersNames();
			
			// The lost-server dialog only appears while the race is on.
			if (blostserver == true)
			{
				drawLostServer();
			}
		}
		
		
		if (displayhighscore == true)
		{
			//DRAW HIGHSCORE!
			highscore.drawHighscore ();
		}
		
		
		// I_Finish is static and only sets flags. The RPC goes out through this instance's
		// networkView on the next GUI pass, and the sent flag keeps it to one call per race.
		if ((i_finishrace == true)&& (i_finishrace_sent == false))
		{
			i_finishrace_sent = true;
			networkView.RPC("RPC_PlayerFinish",RPCMode.All,Network.player,HouseRacers.playername,i_finishrace_time);
		}
		
		
		
	}
	
	
	class _playersnames
	{
			public string name;
			public NetworkPlayer netplayer;
		
	}
	
	
	private List<_playersnames> playersnames = new List<_playersnames>();
	
	
	private void drawPlayersNames()
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			Rect r1 = new Rect(Screen.width - 150 , 30,140 , 120);
			GUI.Box(r1,"Players");
			
			for (int i=0;i<playersnames.Count;i++)
			{
				Rect r2 = new Rect(r1.x + 10, r1.y + 30 + 20*i,140,20);
				GUI.Label(r2,playersnames[i].name);
			}
			
		}
		
		
		
	}
	
	
	
	private void drawLostServer()
	{
		Rect r1 = new Rect(Screen.width/2 - 200,Screen.height/2 - 120,400 ,120);
		GUI.Box(r1,"Connexion Error...");
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;

		Rect r2 = new Rect(r1.x + 0 ,r1.y + 35,400,20);
		GUI.Label(r2,"Lost connexion to server");
		
		Rect r3 = new Rect(r1.x + r1.width/2 - 50, r1.y + 85,100,20);
		if (GUI.Button(r3,"Ok"))
		{
			Application.LoadLevel("intro");
		}
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Stamping starttime with the current level time makes every checkpoint time elapsed race
	/// time.
	/// </summary>
	public static  void startcars ()
	{
		Debug.Log ("RACE ON!");

		raceon = true;
		Debug.Log (raceon);
		
		for (int i=0;i<startlinecars.Count;i++)
		{
			// ENABLE CONTROLLERS!!!
			car_base cs = (car_base)startlinecars [i].GetComponent (typeof(car_base));
			cs.raceison = true;
					
			// SET STARTTIME
			checkpoint_handle ch = (checkpoint_handle)startlinecars [i].GetComponent (typeof(checkpoint_handle));
			ch.starttime = Time.timeSinceLevelLoad;
		}		
	}
	
	
	
	
	
	public static void stopcars ()
	{
		Debug.Log ("RACE OFF");
		raceon = false;
		// Ends the race for this peer and shows the highscore table.
		displayhighscore = true;
	}
	
	
	public static void I_Finish(float time)
	{
		i_finishrace = true;
		i_finishrace_time = time;
	}
	
	
	
	
	// NETWORK MESSAGES
	
	
	[RPC] 
	private void RPC_PlayerFinish(NetworkPlayer player,string name, float time)
	{
		// Runs on every peer, including the sender, so each local table gets the same finishers in
		// arrival order.
		highscore.AddPlayer(name,time);
	}
	
	
	// SERVER GET PLAYER NAMES
	[RPC] 
	private void RPC_sendplayername(NetworkPlayer player,string name)
	{
		_playersnames p = new _playersnames();
		p.name = name;
		p.netplayer = player;
		playersnames.Add(p);
	}
	
	
	[RPC] 
	private void RPC_AssignStartPosition(NetworkPlayer player,int position)
	{
		// The RPC reaches every other peer, but only the addressed client spawns a car.
		if (Network.player == player)
		{
			// Values 3, 4 and 5 select their own start point; any other value gives startpoint2.
			Transform tf = startpoint2;
			if (position == 2)
				tf = startpoint2;
			if (position == 3)
				tf = startpoint3;
			if (position == 4)
				tf = startpoint4;
			if (position == 5)
				tf = startpoint5;
			
			GameObject playercarprefab = car1prefab;
			if (HouseRacers.playerselectedcar == 1)
				playercarprefab = car1prefab;
			if (HouseRacers.playerselectedcar == 2)
				playercarprefab = car2prefab;
			if (HouseRacers.playerselectedcar == 3)
				playercarprefab = car3prefab;
			if (HouseRacers.playerselectedcar == 4)
				playercarprefab = car4prefab;
			if (HouseRacers.playerselectedcar == 5)
				playercarprefab = car5prefab;
			if (HouseRacers.playerselectedcar == 6)
				playercarprefab = car6prefab;
		
			
			// Network.Instantiate creates the car on all peers. The pose is set afterwards from
			// the chosen start point.
			raceplayercar = (GameObject)Network.Instantiate (playercarprefab, Vector3.zero, Quaternion.identity, 0);
			raceplayercar.rigidbody.rotation = tf.rotation;
			raceplayercar.rigidbody.position = tf.position;
			
			car_camera.target = raceplayercar.transform;
			
			raceplayercarcheckpoints = (checkpoint_handle)raceplayercar.GetComponent (typeof(checkpoint_handle));
			raceplayercarcheckpoints.playercar = true;
			raceplayercarcheckpoints.guistyle1 = guistyle1;
			
			startlinecars.Add (raceplayercar);
		
		}
		
	}
	
	
	// STANDARD NETWORK HANDLERS
	void OnServerInitialized() 
	{
	}
	
	public void OnDisconnectedFromServer()
    {
       // Only set when the server connection drops, and shown by drawLostServer.
       blostserver = true; // clients only
    }
 
    public void OnPlayerDisconnected(NetworkPlayer player) 
    {
        Debug.Log("Clean up after player " + player.ToString());
		// Removes this player from the lobby list that Start uses to hand out start positions.
		for (int i=0;i<menu.netplayers.Count;i++)
		{
			if (menu.netplayers[i].netplayer == player)
			{
				menu.netplayers.Remove(menu.netplayers[i]);
			}
		}
		
		
        // Drops the player's buffered RPCs and destroys the objects they network-instantiated,
        // such as their car.
        Network.RemoveRPCs(player);
        Network.DestroyPlayerObjects(player);
    }
	
	
	
	
}
