/*
 * Holds an ordered list of PPXGameBase games and keeps one of them running. Start runs the first
 * game, SetCurrentGame stops the previous game before starting the next, and NextGame advances by
 * index. An ActionMgr is started in Awake and ticked every frame in Update. In the editor, S or P
 * restarts the first game and M switches to the second.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.GreaterThan_Quiz.Scripts
{
    public class GreaterThanGame : MonoBehaviour
    {
        public PacPixMgr m_PPXMgr;
        private ActionMgr m_ActMgr = new ActionMgr();

        public List<PPXGameBase> m_LGame = new List<PPXGameBase>();
        public PPXGameBase m_CurrentGame;
        private int m_CurrentGameIdx;

        public bool m_KillPacPixBeforeBeat = true;

        // Use this for initialization
        private void Awake()
        {
            m_ActMgr.Start();
        }

        // Use this for initialization
        private void Start()
        {
            Init();
        }

        private void Init()
        {
            SetCurrentGame(m_LGame[0]);
        }

        // Update is called once per frame
        private void Update()
        {
            m_ActMgr.Update();
            if (Application.isEditor)
            {
                if (Input.GetKeyDown(KeyCode.S))
                {
                    Init();
                }
                if (Input.GetKeyDown(KeyCode.P))
                {
                    SetCurrentGame(m_LGame[0]);
                }
                if (Input.GetKeyDown(KeyCode.M))
                {
                    SetCurrentGame(m_LGame[1]);
                }
            }

        }

        public void SetCurrentGame(PPXGameBase _ppx)
        {
            if (m_CurrentGame != null)
            {
                m_CurrentGame.StopPPXGame();
            }

            m_CurrentGame = _ppx;
            // Only PPXGameGLE games receive m_KillPacPixBeforeBeat, and it is copied before
            // StartPPXGame so the game starts with it.
            if (m_CurrentGame is PPXGameGLE)
            {
                (m_CurrentGame as PPXGameGLE).m_KillPacPixBeforeBeat = m_KillPacPixBeforeBeat;
            }

            m_CurrentGame.StartPPXGame();
        }

        public void NextGame()
        {
            // Counts from the index left by earlier NextGame calls, not from the game set by Init
            // or the editor keys; starting at 0, the first call runs m_LGame[1].
            m_CurrentGameIdx = m_CurrentGameIdx + 1;
            SetCurrentGame(m_LGame[m_CurrentGameIdx]);
        }
    }
}
