/*
 * Saves a numbered PNG screenshot when F9 is pressed, so it must be called every frame.
 */
using UnityEngine;

public class cx {
	static int screenshotCount = 0;
	
	public static void TakeScreenshot() {
		
		if(Input.GetKeyDown("f9")) { // the screenshot key
			string file = null;
			// Steps past numbers whose files already exist, so older screenshots are not
			// overwritten.
			do {
				screenshotCount++;
				file = "screenshot" + screenshotCount + ".png";
			} while(System.IO.File.Exists(file));
			Application.CaptureScreenshot(file);
		}
	}
}
