/*
 * Plays a named sound through BkSoundMgr after a delay and keeps running until the clip length has
 * elapsed or its source is gone, then destroys the source's game object. The delay is measured
 * with Time.fixedTime and the playback with Time.time. m_Started makes sure the sound is requested
 * only once.
 */
using UnityEngine;

namespace VALROVIA.Basket
{

    public class BkActionPlaySound : ActionBase
    {
        private float m_StartTime;
        private float m_StartTimeStamp;
        public readonly float m_WaitLength;
        public readonly string m_SoundName;
        public readonly float m_Volume;

        public bool m_DoAction;

        public AudioSource m_SoundSource;
        private bool m_Started;

        public BkActionPlaySound(string _SoundName, float _Volume, float _WaitLength)
        {
            m_SoundName = _SoundName;
            m_WaitLength = _WaitLength;
            m_Volume = _Volume;
        }

        static public BkActionPlaySound CreatePlaySoundDefault(string _SoundName)
        {
            // Full volume, no delay.
            return new BkActionPlaySound(_SoundName, 1.0f, 0.0f);
        }

        public override void StartAction()
        {
            m_StartTime = Time.fixedTime;
            m_DoAction = true;
            m_Started = false;
        }

        public bool IsFinished()
        {
            // Before playback starts this returns false; after that, it returns true once the
            // source is gone or the clip length has elapsed.
            if (m_SoundSource == null && !m_Started) // not already playing
                return false;
            else if (m_SoundSource == null && m_Started) // Son fini on arret
                return true;
            else
            {
                if (Time.time - m_StartTimeStamp >= m_SoundSource.clip.length) // si le son ou une fin de son est spécifiée
                    return true;
              return false;
            }
        }

        public override bool Update_LL()
        {
            // With a wait of 0.2 begun at fixed time 3.0, the sound is requested on the first
            // update after fixed time 3.2.
            if (!m_Started && m_SoundSource == null && Time.fixedTime > m_StartTime + m_WaitLength)
            { // >= have to much casse situation  
                m_SoundSource = BkSoundMgr.Inst.PlaySound(m_SoundName, m_Volume);
                m_StartTimeStamp = Time.time;
                m_Started = true;
            }
            else if ((m_Started && m_SoundSource == null) || (m_SoundSource != null && Time.time - m_StartTimeStamp >= m_SoundSource.clip.length))            // si le son ou une fin de son est spécifiée
                m_DoAction = false;

            if (!m_DoAction)
                EndAction();
            return m_DoAction;
        }

        public void Stop()
        {
            if (m_SoundSource != null)
                Object.Destroy(m_SoundSource.gameObject);
        }

        public override void EndAction()
        {
            Stop();
        }
    }

}
