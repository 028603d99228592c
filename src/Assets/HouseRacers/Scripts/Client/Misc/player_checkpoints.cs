using UnityEngine;

public class player_checkpoints : MonoBehaviour
{
	public class checkpointdata
	{
		public bool valid;
		public float collisiontime;
		public Vector3 pos;
		public Quaternion rot;
	}

	public static int numcheckpoints;
	public static checkpointdata[] m_checkpoints;
	public static Timer racetimer;
	public static int lastcheckpoint = -1;
	public static bool raceison;
	
	public static void water_collision ()
	{	
		Debug.Log ("water collision");
		level_logic.raceplayercar.rigidbody.position = m_checkpoints [lastcheckpoint].pos + new Vector3 (0, 3, 0);
		level_logic.raceplayercar.rigidbody.rotation = m_checkpoints [lastcheckpoint].rot;
	}
		
	public static void checkpoint (int number, Vector3 pos, Quaternion rot)
	{
		Debug.Log ("checkpoint reach=" + number + " executed on client " + HouseRacers.playername);
		if (number > 0) {
			if (m_checkpoints [number - 1].valid == true) {
				m_checkpoints [number].valid = true;
				m_checkpoints [number].collisiontime = racetimer.getSeconds ();
				m_checkpoints [number].pos = pos;
				m_checkpoints [number].rot = rot;
				lastcheckpoint = number;

			}	
		}
	
		if (number == 0) { // number 0 is the first checkpoint in the row
			if (lastcheckpoint == -1) { //if this is the first hit, race has started
				m_checkpoints [0].valid = true;
				m_checkpoints [0].collisiontime = 0;
				m_checkpoints [0].pos = pos;
				m_checkpoints [0].rot = rot;
				lastcheckpoint = 0;
				racetimer.Start ();
				raceison = true;
		
			} else 
				if (m_checkpoints [numcheckpoints - 2].valid == true) { //this is finish checkpoing, it can only happen if all checkpoints has been hit
					m_checkpoints [numcheckpoints - 1].valid = true;
					m_checkpoints [numcheckpoints - 1].collisiontime = racetimer.getSeconds ();
					m_checkpoints [numcheckpoints - 1].pos = pos;
					m_checkpoints [numcheckpoints - 1].rot = rot;
					float mtime = racetimer.getSeconds ();
					if (Network.peerType == NetworkPeerType.Disconnected) { // if this is an offline game
						highscore.AddPlayer (HouseRacers.playername, mtime); //add direktly to highscore list
					} else
						level_logic.I_Finish (mtime); //else tell the server that i'm fihnisehd (the client)
					
					racetimer.stopTime ();
					raceison = false;
					level_logic.stopcars ();
						
				}
			
		}
		
	}
	
	public static void init ()
	{
		racetimer = new Timer ();
		GameObject[] checkp = GameObject.FindGameObjectsWithTag ("checkpoint");
		numcheckpoints = checkp.Length + 2;
		m_checkpoints = new checkpointdata [checkp.Length + 2];
		for (int i = 0; i < checkp.Length + 2; i++) {
			m_checkpoints [i] = new checkpointdata ();
			m_checkpoints [i].valid = false;
			m_checkpoints [i].collisiontime = 0;
			

		}
		Debug.Log ("scene checkpoints=" + numcheckpoints);
		lastcheckpoint = -1;
	}
	
	
}
