/*
 * Accumulates scaled game time while running, but only advances when doUpdate is called, so a
 * started timer that is never updated stays at zero.
 */
using UnityEngine;

    public class Timer {
        private float timeElapsed;
        private float timeCounter;
        private float lastTime;
        private bool isTimerRunning;
        private float currentTime;
        private float timeScaleFactor = 1;
        
        public void Start()
        {
        startTime();
        }
        /// <summary>
        /// Adds the Time.time span since the last call, times timeScaleFactor, only while running;
        /// lastTime moves on even when stopped, so a pause is never counted later.
        /// </summary>
        public void doUpdate() {
            timeElapsed=Time.time-lastTime;
            
            if(isTimerRunning) {
                timeCounter+=timeElapsed*timeScaleFactor;
            }
            currentTime=timeCounter;
            lastTime=Time.time;
        }
        public void setupTimer() {
            timeElapsed = 0;
            lastTime = 0;
            timeCounter = 0;
            currentTime = 0;
            lastTime = Time.time;
            isTimerRunning = true;
        }
        
        public void startTime() {
                    
            isTimerRunning = true;
            // Resetting lastTime keeps time spent stopped out of the next doUpdate.
            lastTime = Time.time;
        }
        public void stopTime() {
            isTimerRunning = false;
        }
        
        public void resetTime() {
            timeElapsed = 0;
            lastTime = 0;
            timeCounter = 0;
            currentTime = 0;
            lastTime = Time.time;
        }
        
        
        public float getTime () {
            return timeCounter;
        }
         
        /// <summary>
        /// Returns only seconds within the current minute: 125 seconds gives 5.
        /// </summary>
        public int getSeconds () {
        	return ((int)currentTime % 60);
         }
         
    /// <summary>
    /// 125 seconds formats as "02:05".
    /// </summary>
    public string getFormattedTime () {
         
         string minutes = ((int)currentTime / 60).ToString ("00");
		string seconds = ((int)currentTime % 60).ToString ("00");
		return minutes+":"+seconds;	
	}
   }
