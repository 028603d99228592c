/*
 * Shows a start-light countdown: red at first, yellow after three seconds, green after five, and
 * after seven it hides the light and starts the cars. A beep plays at the start and at each
 * change.
 */
using UnityEngine;

public class semafor : MonoBehaviour
{
	bool show_semafor = true;
	public GameObject parent;
	public Texture2D semafor_rosu;
	public Texture2D semafor_galben;
	public Texture2D semafor_verde;
	private Texture2D semafor_now;
	private Timer semafor_timer;
	public AudioClip semafor_beep;
	/// <summary>
	/// Each flag lets its beep play once, because Update keeps passing the same time check on every
	/// later frame.
	/// </summary>
	private bool play1=true;
	private bool play2=true;
	private bool play3=true;
	
	void Start ()
	{
		
		parent.AddComponent (typeof(AudioSource));
		audio.clip = semafor_beep;
		audio.Stop ();
		
		semafor_timer = new Timer ();
		semafor_timer.resetTime ();
		semafor_now = semafor_rosu;
		semafor_timer.Start (); //start semafor_timer
		audio.loop = false;
		audio.Play ();//play semafor
	}
	
	void Update ()
	{
		if (show_semafor) {
			semafor_timer.doUpdate ();
			if (semafor_timer.getSeconds () > 3) {
				semafor_now = semafor_galben;
				if (play1) {
					audio.Play ();
					play1=false;
				}
			}
			
			if (semafor_timer.getSeconds () > 5) {
				semafor_now = semafor_verde;
				if(play2){audio.Play ();
					play2=false;}
			}
			
			// Clearing show_semafor stops both this block and OnGUI, so startcars runs only once.
			if (semafor_timer.getSeconds () > 7) {
				show_semafor = false;
				if(play3){
					audio.Play ();
					play3=false;
				}
				Debug.Log ("Crash test1");
				level_logic.startcars();
				Debug.Log ("Crash test2");

			}
		}
	}
	
	void OnGUI ()
	{
		if (show_semafor) {
			// Centres the texture horizontally, 200 pixels from the top; a 128-wide texture on an
			// 800-wide screen gets x = 336.
			Rect position = new Rect (Screen.width / 2 - semafor_now.width / 2, 200, semafor_now.width, semafor_now.height);
			GUI.Label (position, semafor_now);
		}
	}
}
