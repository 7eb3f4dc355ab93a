/*
 * Turns on-screen button presses into orders for the piece the game singleton reports as current.
 * A sideways press moves the piece at once, then repeats every 0.3 seconds while held. The down
 * button switches fast fall on and off, and rotation is sent only to expanding pieces. Every order
 * is skipped when there is no current piece.
 */
using UnityEngine;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script {
    public class NTButtons : MonoBehaviour
    {
        /// <summary>
        /// Held-direction flags, plus the time of the last sideways order, which drives the repeat
        /// delay.
        /// </summary>
        bool m_ButtonLeft_IsDown;
        bool m_ButtonRight_IsDown;
        float m_Button_Time;

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (m_ButtonLeft_IsDown || m_ButtonRight_IsDown)
            {
                if (Time.time > m_Button_Time + 0.3f)
                {
                    // If both flags were set, right wins; calling StopAll on each press leaves
                    // only one set.
                    int dir = m_ButtonRight_IsDown ? 1 : -1;
                    NTBarreBase Barre = ScNoomTetris.Inst.GetCurrentBarre();
                    if (Barre != null)
                    {
                        Barre.ReceiveOrderGoSideway(dir);
                    }

                    m_Button_Time = Time.time;
                }
            }
        }

        public void OnPointerDown_Direction(int Direction)
        {
            // Any Direction other than 1 counts as left for the repeat, but the raw value is sent
            // for the first move.
            OnPointerUp_StopAll();
            if (Direction == 1)
            {
                m_ButtonRight_IsDown = true;
            }
            else
            {
                m_ButtonLeft_IsDown = true;
            }
            NTBarreBase Barre = ScNoomTetris.Inst.GetCurrentBarre();
            if (Barre != null)
            {
                Barre.ReceiveOrderGoSideway(Direction);
            }
            m_Button_Time = Time.time;
        }
    
        public void OnPointerUp_StopAll()
        {
            m_ButtonRight_IsDown = false;
            m_ButtonLeft_IsDown = false;

            // Pushing the time 5000 seconds ahead keeps the repeat from firing until a new press
            // resets it.
            m_Button_Time = Time.time + 5000f;
        }

        public void OnPointerDown_GoDown()
        {
            NTBarreBase Barre = ScNoomTetris.Inst.GetCurrentBarre();
            if (Barre != null)
            {
                Barre.ReceiveOrderGoFast(true);
            }
        }
        public void OnPointerUp_GoDown()
        {
            // Releasing the down button also cancels any held sideways repeat.
            OnPointerUp_StopAll();
            NTBarreBase Barre = ScNoomTetris.Inst.GetCurrentBarre();
            if (Barre != null)
            {
                Barre.ReceiveOrderGoFast(false);
            }
        }

        public void OnPointerRotation_GoDown()
        {
            NTBarreBase Barre = ScNoomTetris.Inst.GetCurrentBarre();
            if (Barre != null)
            {
                if (Barre is NTBarreExpand)
                {
                    ((NTBarreExpand)Barre).ReceiveOrderRotate();
                }
            }
        }
    }
}
