using System;
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using UnityEngine;


namespace TalreLin.School.Activities.SliceNumbers_Quiz.WaveSystem
{
    public class WaveSystem : EntitySystem, IWaveSystem
    {
        private Action<Wave> waveEnd;
        [Enject(true)] private EntityModel<Wave> waves;

        [SerializeField] private Transform waveEntityContainer;
        [SerializeField] private AudioClip launchWaveClip;
        [SerializeField] private AudioClip launchWaveOfOneClip;

        [SerializeField] private int loops = 1;

        private Wave current;
        private Wave currentOld;
        private int loopCount = 0;

        public Action<Wave> WaveEnd
        {
            set => waveEnd = value;
            get => waveEnd;
        }

        public override void Start()
        {
            base.Start();
        }

        private void Update()
        {
            // With no current wave this starts the first one, and keeps retrying each frame while
            // the list is empty.
            if (current == null)
            {
                SetCurrentWave(GetNextWave());
            }
            else
            {
                if (current.IsOver())
                {
                    Wave ended = current;
                    // End runs before the callback, so listeners receive a wave whose entity list
                    // is already cleared.
                    current.End();
                    WaveEnd?.Invoke(current);
                    
                
                    if (!IsLastWave(current))
                    {
                        SetCurrentWave(GetNextWave());
                    }
                    else
                    {
                        loopCount++;
                        // Setting loops to -1 repeats forever; otherwise a loops value of 3 plays
                        // the sequence three times. When the loop limit is reached and no listener
                        // set a new wave, the system stops, so the finished wave is not ended again.
                        if (loopCount < loops || loops == -1)
                        {
                            currentOld = null;
                            SetCurrentWave(waves[0]);
                        }
                        else if (current == ended)
                        {
                            enabled = false;
                        }
                    }
                    
                }
            }
        }
        
        public void SetCurrentWave( Wave wave)
        {
            current = wave;

            // Re-setting the same wave does not launch it again; a loop back to the first wave
            // clears currentOld first, so a single-wave list that repeats is launched anew.
            if (current && current != currentOld)
            {
                current.Launch(waveEntityContainer);

                // Multi-entity waves use the louder-volume clip at 0.2 and single-entity waves
                // their own clip at 0.4; an empty wave plays nothing.
                if (current.Entities.Count > 1 && launchWaveClip)
                {
                    SoundMgr.PlaySoundOnCam(launchWaveClip, 0.2f, false);
                    
                }
                else if (current.Entities.Count == 1 && launchWaveOfOneClip)
                {
                    SoundMgr.PlaySoundOnCam(launchWaveOfOneClip, 0.4f, false);
                }
            }

            currentOld = wave;
        }

        public Wave GetNextWave()
        {
            // The first wave is chosen only when nothing is current; otherwise the result is the
            // wave after current, or null if current is last or not in the list.
            var next = current == null && waves.Count > 0 ? waves[0] : null;

            if (waves.Count > 0)
            {
                for (int i = 1; i < waves.Count; i++)
                {
                    if (waves[i - 1] == current)
                    {
                        next = waves[i];
                    }
                }
            }

            return next;
        }
        
        public bool IsLastWave(Wave wave)
        {
            // A wave not in the list gives -1, which only counts as last when the list is empty.
            return waves.IndexOf(wave) == waves.Count-1;
        }
    }
}
