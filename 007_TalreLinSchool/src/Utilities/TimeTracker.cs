/*
 * Measures time with a Stopwatch that runs only while the component is enabled and not paused.
 * isPaused is kept apart from enabled: resuming starts the watch only if enabled, and OnEnable
 * starts it only if not paused. Application pause and focus loss both go through Pause and share
 * that one flag.
 */
using System;
using System.Diagnostics;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public class TimeTracker : MonoBehaviour
    {
        public TimeSpan Elapsed
        {
            get { return watch.Elapsed; }
        }
        public long ElapsedMilliseconds
        {
            get { return watch.ElapsedMilliseconds; }
        }
        public long ElapsedTicks
        {
            get { return watch.ElapsedTicks; }
        }
        public bool IsPaused
        {
            get { return isPaused; }
        }

        private Stopwatch watch = new Stopwatch();
        private bool isPaused = false;
        
        void Start()
        {
            // OnEnable runs earlier and may already have started the watch; starting a running
            // Stopwatch does nothing.
            watch.Start();
        }

        void OnDestroy()
        {
        }

        public void Reset()
        {
            // Keeps the running state: a running watch restarts from zero, while a stopped one is
            // zeroed and stays stopped.
            if (watch.IsRunning)
            {
                watch.Restart();
            }
            else
            {
                watch.Reset();
            }
        }
         
        public void Pause(bool isPaused)
        {
        
            if (this.isPaused == isPaused)
            {
                return;
            }
        
            this.isPaused = isPaused;
        
            if (isPaused)
            {
                watch.Stop();
            }
            else
            {
                if (enabled)
                {
                    watch.Start();
                }
            }
        }  

        void OnDisable()
        {
            watch.Stop();
        }

        private void OnEnable()
        {
            if (!isPaused)
            {
                watch.Start();
            }
        }
        
        void OnApplicationPause(bool pauseStatus)
        {
            Pause(pauseStatus);
        }
        
        void OnApplicationFocus(bool hasFocus)
        {
            // Regaining focus clears the pause even if Pause(true) was called directly before.
            Pause(!hasFocus);
        }
    }
}
