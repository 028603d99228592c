/*
 * Tracks one car's progress through ordered checkpoints and laps, and draws its race HUD.
 * Checkpoint and StartFinishCheck receive crossings with the car's pose and fill a list of slots
 * built in Start. A slot is accepted only when the one before it is valid, so checkpoints must be
 * taken in order. On the last lap the car is halted and its time goes to highscore offline or to
 * level_logic online. Times are measured from starttime, which level_logic.startcars sets.
 */
using UnityEngine;
using System.Collections.Generic;



public class checkpoint_handle : MonoBehaviour
{
	
	public GUIStyle guistyle1;
	public bool playercar = false;
	
	/// <summary>
	/// -1 until the first start-line crossing; after that, the index of the last accepted slot,
	/// which water_collision respawns at and DrawStats counts from.
	/// </summary>
	public int lastcheckpoint = -1;
	public float starttime = 0;
	private bool raceisover = false;
	private float totaltime = 0;
	
	/// <summary>
	/// One slot per checkpoint: valid means reached in order during the current lap, and pos/rot
	/// are the pose recorded at the crossing.
	/// </summary>
	public class checkdata
	{
		public bool valid;
		public float collisiontime;
		public Vector3 pos;
		public Quaternion rot;			
	}
	
	private List<checkdata> m_checkpoints = new List<checkdata>();
	private int currentlap = 1;
	
	/// <summary>
	/// Builds tagged-count + 2 slots: slot 0 is the start, 1..n-2 are the tagged checkpoints, and
	/// n-1 is the finish. For example, 4 tagged objects give 6 slots. Slots are appended to the
	/// list, so this should run once per car.
	/// </summary>
	public void FindCheckpoints ()
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag ("checkpoint");
		
		for (int i=0;i<array.Length + 2;i++)
		{
			checkdata c = new checkdata();
			c.valid = false;
			c.collisiontime = 0;
			m_checkpoints.Add(c);
		}
		
		Debug.Log("Car: " + gameObject.name + " checkpoints=" + array.Length + "+2");
		lastcheckpoint = -1;
	}
	
	void Start ()
	{
		FindCheckpoints ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void water_collision()
	{
		Debug.Log ("water collision");
		// Puts the car back at the last accepted crossing, lifted 3 units, with the rotation it
		// had there.
		rigidbody.position = m_checkpoints[lastcheckpoint].pos + new Vector3(0,3,0);
		rigidbody.rotation = m_checkpoints[lastcheckpoint].rot;
	}
		
	
	public void StartFinishCheck(Vector3 pos,Quaternion rot)
	{
		Debug.Log("Car: " + gameObject.name + " StartFinish checkpoint time 0");
		
		
		// Only the very first crossing takes this branch. Its slot-0 time is starttime itself, not
		// an elapsed time.
		if ((lastcheckpoint == -1) && (currentlap == 1))
		{
			// THE ONLY POSITIVE COLLISION OF START, THE RACE START
			m_checkpoints[0].collisiontime = starttime;
			m_checkpoints[0].pos = pos;
			m_checkpoints[0].rot = rot;
			m_checkpoints[0].valid = true;
			lastcheckpoint = 0;
			m_checkpoints[1].valid = false;
			
		}
		else
		{
			// LAP IS COMPLETE
			int n = m_checkpoints.Count;
			
			// With numLaps 3, crossings that end laps 1 and 2 advance the lap, and the crossing at
			// the end of lap 3 finishes the race.
			if (currentlap < HouseRacers.numLaps)
			{
				// A lap counts only if slot n-2, the last tagged checkpoint, is valid, which the
				// in-order chain allows only after every earlier one.
				if (m_checkpoints[n-2].valid == true)
				{
					m_checkpoints[0].valid = true;
					m_checkpoints[0].collisiontime = Time.timeSinceLevelLoad - starttime;
					m_checkpoints[0].pos = pos;
					m_checkpoints[0].rot = rot;
					currentlap++;
					lastcheckpoint = 0;
					// Clears slots 1..n-2 so the next lap must take every checkpoint again in
					// order.
					for (int i = 1; i < n - 1; i++) { m_checkpoints[i].valid = false; }
				}
			}
			else
			{
				// RACE IS OVER!!!
				if (m_checkpoints[n-2].valid ==  true)
				{
					float time =  Time.timeSinceLevelLoad - starttime;
					
					m_checkpoints[n-1].valid = true;
					m_checkpoints[n-1].collisiontime = time;
					m_checkpoints[n-1].pos = pos;
					m_checkpoints[n-1].rot = rot;
					
							
					
				
					// ADD TO HIGHSCORE! 			
					if (Network.peerType == NetworkPeerType.Disconnected)
					{
						if (playercar == true)
						{
							highscore.AddPlayer(HouseRacers.playername,time);						
						}
						else
						{		// AI CAR
							car_ai  s = (car_ai)  gameObject.GetComponent(typeof(car_ai));
							
							highscore.AddPlayer(s.ai_name,time);							
						}
					}
					else
					{  	// NETWORK MODE
						level_logic.I_Finish(time);
					}
					
					
					
					// HALT THE CAR
					car_base bs = (car_base) gameObject.GetComponent(typeof(car_base));
					bs.raceison = false;
					
					if (playercar == true)
					{
						level_logic.displayhighscore = true;
					}
					
					// From here on, DrawStats shows the frozen totaltime instead of a running
					// clock.
					raceisover = true;
					totaltime = time;
				}
			}
		}
	}
	
	public void Checkpoint(int number,Vector3 pos,Quaternion rot)
	{
		
		
			
			float time_now = Time.timeSinceLevelLoad - starttime;
			
			Debug.Log("Car: " + gameObject.name + " checkpoint " + number + " time " + time_now);
			
			// A crossing whose previous slot is not valid is ignored, so skipping a checkpoint
			// records nothing.
			if (m_checkpoints[number-1].valid == true)
			{
				m_checkpoints[number].collisiontime = time_now;
				m_checkpoints[number].pos = pos;
				m_checkpoints[number].rot = rot;
				m_checkpoints[number].valid = true;
				lastcheckpoint = number;
				// Re-crossing a checkpoint clears the next one, so that one must be passed again.
				m_checkpoints[number + 1].valid = false;
				
			}
	}
	
	public void DrawStats()
	{
		
		string line1 = "Next checkpoint ";
		
		if (lastcheckpoint == -1)
		{
			line1 += "Start";
		}
		else
		{
			// True when the last accepted slot is n-2. With 5 slots, that happens after checkpoint
			// 3, since 3+1 == 4, and the start/finish line is next.
			if (lastcheckpoint + 1 == m_checkpoints.Count -1)
			{
				if (currentlap != HouseRacers.numLaps)
				{
					line1 += "Start Next Lap"; 
				}
				else
				{
					line1 += "Finish";
				}
			}
			else
			{
				line1 += (lastcheckpoint + 1).ToString();
			}
		}
		
		Rect r2 = new Rect(30,Screen.height - 100,200,35);
		GUI.Box(r2,"");
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;

		Rect r3= new Rect(r2.x ,r2.y + 5 ,200,20);
		GUI.Label(r3,line1);
		
		Rect r4 = new Rect(Screen.width - 30 - 200,Screen.height - 100,200,35);
		GUI.Box(r4,"");
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;

		Rect r5= new Rect(r4.x + 0,r4.y + 5 ,200,20);
		GUI.Label(r5,"Lap " + currentlap.ToString() + "/" + HouseRacers.numLaps.ToString());
	
		
		string line2 = "";
		if (raceisover == true)
		{
			line2 = "Total time " + totaltime;
		}
		else
		{
			// Running time since starttime, until raceisover freezes it.
			line2 = "Time " + (Time.timeSinceLevelLoad - starttime);
		}
		
		Rect r6 = new Rect(Screen.width/2 - 100,Screen.height - 100,200,35);

		GUI.Label(r6,line2,guistyle1);

	}
	
}
