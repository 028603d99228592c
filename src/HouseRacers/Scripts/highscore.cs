/*
 * Keeps one static table of six finish entries, filled in the order AddPlayer is called, not
 * sorted by time, and draws it with an Exit button. init must run first; level_logic.Start calls
 * it for each race.
 */
using UnityEngine;

public class highscore : MonoBehaviour
{

	class highscoredata
	{
		public string playername;
		public float finishtime;			
	}
	
	private static highscoredata[] m_highscore;
	private static int scoreposition;
	
	
	public static void init()
	{
		scoreposition = 0;
		
		m_highscore = new highscoredata[6];
		
		for (int i=0;i<6;i++)
		{
			m_highscore[i] = new highscoredata();
			
			// Unfilled rows keep -1 and "none", and drawHighscore shows them as they are.
			m_highscore[i].finishtime = -1;
			m_highscore[i].playername = "none";
		}
	}
	
	
	public static void AddPlayer(string playername,float finishtime)
	{
		// Calls made before init or after six entries are dropped silently.
		if (m_highscore == null || scoreposition < 0 || scoreposition >= m_highscore.Length)
			return;
		
		m_highscore[scoreposition].playername = playername;
		m_highscore[scoreposition].finishtime = finishtime;
		scoreposition++;
	}
	
	
	
	public static void drawHighscore()
	{
		Rect r1 = new Rect(Screen.width/2 - 200,Screen.height/2 - 200,400,400);
		GUI.Box(r1,"Highscore");
		
		for (int i=0;i<6;i++)
		{
			Rect r2 = new Rect(r1.x+0,r1.y+50+i*20,400,20);
			string line = "";
			line += (i+1).ToString();
			line += "  " +string.Format("{0,15}",m_highscore[i].playername);
			line += "  " +string.Format("{0,15:0.00}", m_highscore[i].finishtime);
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(r2,line);
			
		}
		
		
		
		Rect eb = new Rect(r1.x + r1.width/2  - 50 ,r1.y +r1.height - 40 ,100 , 20);
		if (GUI.Button(eb, "Exit"))
       	{
			// Leaves the race by loading the "intro" scene.
			Application.LoadLevel("intro");
        }
		
		
	}
	
}
