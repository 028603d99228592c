/*
 * Escape toggles an options overlay that OnGUI draws with Return, full screen and Exit controls.
 * Exit disconnects from the network and loads the intro scene. Update also calls cx.TakeScreenshot
 * on every frame.
 */
using UnityEngine;

public class ingamemenu : MonoBehaviour
{
	
	private bool showmenu = false;
	
	// Use this for initialization
	void Start ()
	{
		showmenu = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		cx.TakeScreenshot();
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			showmenu = !showmenu;
		}
		
		
		
	}
	
	void OnGUI()
	{
		if (showmenu == false)
			return;
			
		drawOptionsMenu();	
	}
	
	
	void drawOptionsMenu()
	{
					
		int buttonWidth = 100;		
		int buttonHeight = 100;
			
		// The box is twice the button size, so subtracting one button size centres it: on an
		// 800x600 screen, x=300, y=200 and the box is 200x200.
		int x = Screen.width/2 - buttonWidth;
        int y = Screen.height/2 - buttonHeight;
		
		int sw = buttonWidth - 40;
		int sh = 20;

		
		Rect r1 = new Rect(x,y,buttonWidth*2,buttonHeight*2);
		GUI.Box(r1,"Options");
		
		Rect eb = new Rect(x + buttonWidth - sw  ,y + 40 ,  2 * sw  , sh);
		if (GUI.Button(eb, "Return"))
       	{
			showmenu = false;
        }	
		
		
		Rect r2 = new Rect(x+40,y+70,200,20);
		bool b;
		// Full screen is written only when the user flips the toggle, not on every OnGUI pass.
		b = GUI.Toggle(r2,Screen.fullScreen,"Full screen");
		if (b != Screen.fullScreen)
			Screen.fullScreen = b;
		
		
		
		Rect wb = new Rect(x + buttonWidth - sw  ,y + 160 ,  2 * sw  , sh);
		if (GUI.Button(wb, "Exit"))
       	{
			Network.Disconnect();
			showmenu = false;
			Application.LoadLevel("intro");
        }
			
	}
	
}
