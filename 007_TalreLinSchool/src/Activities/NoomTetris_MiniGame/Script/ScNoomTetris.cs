/*
 * Runs the game loop as a singleton. It builds a 17 by 10 grid and a piece bank, spawns pieces,
 * moves every active piece each frame, clears full lines and keeps the score and best score.
 * Update works as a small state machine. While Playing, all pieces move and empty ones are
 * dropped; once nothing moves and 0.3 seconds have passed since the last clear, it enters
 * WaitForNext. There, complete lines are cleared for 0.3 seconds, each clear returning to Playing
 * so the rest can fall, and afterwards a new piece spawns. The pause flag stops all of this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script
{
    public class ScNoomTetris : MonoBehaviour
    {
        [Inject]
        IInstantiator instantiator; 

        public static ScNoomTetris Inst;

        public NTGrid m_Grid;

        public GameObject m_GridModel;
        public GameObject m_ModelBlock;
        public GameObject m_ModelExpand;

        public Text m_TextCounter;
        public Text m_TextCounterRecord1;
        public Button m_ButtonStart;
        public Button m_ButtonRotate;

        /// <summary>
        /// The piece steered by the buttons; older pieces stay in m_LBarre and keep moving.
        /// </summary>
        private NTBarreBase m_CurrentBarre;

        public Text m_TextCounterWin;
        public Text m_TextCounterRecord;


        List<NTBarreBase> m_LBarre = new List<NTBarreBase>();
        State m_State;
        bool m_Pause;

        public int m_ResultCounter;
        public int m_BestResultCounter;

        /// <summary>
        /// m_TimeLastDestroy holds back settling for 0.3 seconds after a clear.
        /// m_TimeStartWaitForNext opens the 0.3 second line-check window, and m_TimeBlockCreation
        /// is the earliest time a new piece may appear.
        /// </summary>
        float m_TimeLastDestroy;
        float m_TimeStartWaitForNext;
        float m_TimeBlockCreation;

        NTBarreLD m_NTBarreBank;

        // Start is called before the first frame update
        void Start()
        {
            // Inst is set before Init so that code reading ScNoomTetris.Inst, such as blocks
            // placing themselves on the grid, finds this instance.
            Inst = this;

            m_GridModel.SetActive(false);
            m_ModelBlock.SetActive(false);
            m_ModelExpand.SetActive(false);

            Init();
        }

        private enum State
        {
            NoBarre = 0,
            Playing = 1,
            WaitForNext = 2,
        }

        void Init()
        {
            // The first argument is the i count and the second the j count, so each line cleared
            // along j holds 10 cells.
            m_Grid = new NTGrid(17, 10, m_GridModel);
            m_ResultCounter = 0;
            m_State = State.NoBarre;
            m_NTBarreBank = new NTBarreLD(m_Grid, m_ModelBlock, m_ModelExpand, instantiator);
            m_TimeBlockCreation = Time.time + 0.5f;
        }

        /// <summary>
        /// Resets the board for a new round and leaves the game paused behind the start button. The
        /// score panels are hidden and spawning is delayed by 0.5 seconds.
        /// </summary>
        public void Clear()
        {
            m_ResultCounter = 0;
            m_TextCounter.text = m_ResultCounter.ToString();

            m_Pause = true;

            m_Grid.ClearArrayCase();
            m_NTBarreBank.Init();

            for (int i = 0; i < m_LBarre.Count; i++)
            {
                m_LBarre[i].ClearAll();
            }
            m_ButtonStart.gameObject.SetActive(true);
            m_TimeBlockCreation = Time.time + 0.5f;
            m_TextCounterWin.transform.parent.gameObject.SetActive(false);
            m_TextCounterRecord.transform.parent.gameObject.SetActive(false);
        }

        // méthode publique call par le bouton
        public void Play()
        {
            // A piece is spawned only while the state is NoBarre, which Init sets; otherwise Play
            // just resumes.
            if (m_State == State.NoBarre)
            {
                NewBarre();
            }
            m_ButtonStart.gameObject.SetActive(false);
            m_Pause = false;
        }


        //méthode publique call par le bouton
        public void Pause()
        {
            if (m_Pause == false)
            {
                m_Pause = true;
                m_ButtonStart.gameObject.SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (m_Pause)
                return;

            if(Application.isEditor)
            {
	            // Editor-only shortcut: holding A ends the game.
	            if(Input.GetKey(KeyCode.A))
                {
                    EndOfGame();
                }
            }
            if (m_State == State.Playing)
            {
                if (GetCurrentBarre() != null)
                {
                    // The rotate button is shown only for expanding pieces.
                    m_ButtonRotate.gameObject.SetActive(GetCurrentBarre() is NTBarreExpand ? true : false);
                }

                // update block move
                for (int i = 0; i < m_LBarre.Count; i++)
                {
                    m_LBarre[i].UpdateMovement();
                }

                // destroy barre if complete
                for (int i = 0; i < m_LBarre.Count; i++)
                {
                    // At most one empty piece is removed per frame. Breaking right after RemoveAt
                    // avoids skipping the element that shifts into index i.
                    if (m_LBarre[i].IsEmpty())
                    {
                        m_LBarre[i].ClearGrid();
                        m_LBarre.RemoveAt(i);
                        break;
                    }
                }

                // Settling is checked only 0.3 seconds after the last line clear, giving the
                // blocks above time to start falling.
                if (Time.time > m_TimeLastDestroy + 0.3f)
                {
                    bool IsSomeMoving = false;
                    for (int i = 0; i < m_LBarre.Count; i++)
                    {
                        IsSomeMoving |= m_LBarre[i].IsMoving();
                    }
                    if (IsSomeMoving == false)
                    {
                        if(Time.time > m_TimeBlockCreation)
                        {
                            m_TimeStartWaitForNext = Time.time;
                            m_State = State.WaitForNext;
                        }
                    }
                }
            }
            if (m_State == State.WaitForNext)
            {
                // Within the 0.3 second window, lines are tested every frame. A clear sends the
                // game back to Playing, so the cycle repeats until no full line is left.
                if (Time.time < m_TimeStartWaitForNext + 0.3f)
                {
                    if (TestLineDestruction())
                        m_State = State.Playing;
                }
                else if(Time.time > m_TimeBlockCreation)
                {
                    NewBarre();
                }
            }

            m_Grid.ShowGrid();
        }

        void NewBarre()
        {
            // Create barre
            m_CurrentBarre = m_NTBarreBank.CreateNewBarre();
            // The new piece is tested for one step in +i, the falling direction. If that step is
            // blocked the game ends, though the piece is still added.
            if (!m_CurrentBarre.IsPossibleMovement(1, 0))
            {
                EndOfGame();
            }
            m_LBarre.Add(m_CurrentBarre);
            m_State = State.Playing;

        }
        /// <summary>
        /// Shows the final and best scores by enabling their parent panels, then pauses; the state
        /// is left unchanged.
        /// </summary>
        void EndOfGame()
        {
            m_TextCounterWin.text = m_ResultCounter.ToString();
            m_TextCounterRecord.text = m_BestResultCounter.ToString();
            m_TextCounterWin.transform.parent.gameObject.SetActive(true);
            m_TextCounterRecord.transform.parent.gameObject.SetActive(true);
            m_Pause = true;
        }

        public NTBarreBase GetCurrentBarre()
        {
            return m_CurrentBarre;
        }

        public void CreateBarreOne()
        {
            // Random.Range with integers excludes the upper bound, so with height 10, j lies in 1
            // to 8. The -1 id makes any occupied cell at i = 1 block creation. The new piece falls
            // fast and is not made current.
            int j = Random.Range(1, m_Grid.m_Height - 1);
            if (m_Grid.IsPositionPossible(1, j, -1))
            {
                NTBarreBase Barre = m_NTBarreBank.CreateBarreOne(1, j);
                Barre.ReceiveOrderGoFast(true);
                m_LBarre.Add(Barre);
            }
        }

        bool TestLineDestruction()
        {
            bool DestroyDone = false;
            // All lines are scanned in one pass, and each full one is destroyed through every
            // piece.
            for (int i = 0; i < m_Grid.m_Width; i++)
            {
                if(m_Grid.IsGridLineComplete(i))
                {
                    DestroyDone = true;
                    DestroyLine(i);
                }
            }
            return DestroyDone;
        }

        void DestroyLine(int i)
        {
            m_TimeLastDestroy = Time.time;
            for (int j = 0; j < m_LBarre.Count; j++)
            {
                m_LBarre[j].DestroyLine(i);
            }
            // Each cleared line scores one point and updates the best score and both counters.
            m_ResultCounter++;
            if (m_BestResultCounter < m_ResultCounter)
            {
                m_BestResultCounter = m_ResultCounter;
            }
            m_TextCounter.text = m_ResultCounter.ToString();
            m_TextCounterRecord1.text = m_BestResultCounter.ToString();
        }

        /// <summary>
        /// Delays the next spawn until _Time and forces Playing, so the settle check must pass
        /// again before WaitForNext.
        /// </summary>
        public void BlockCreationUntil(float _Time)
        {
            m_TimeBlockCreation = _Time;
            m_State = State.Playing;
        }

    }
}
