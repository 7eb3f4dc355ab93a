/*
 * Drives a number-drawing area tied to one tray: it places and scales the area over that tray,
 * picks the number to draw and tracks progress through a small state machine. Create must run
 * first to attach the NbrDrawMgr, and because this is a plain class its owner has to call Update
 * each frame. A start call places the area and sets Starting. Update then starts the tutor after
 * the delay and moves to Drawable, and the state becomes Complete once the draw manager reports
 * completion. Close and HideDrawArea return it to NotVisible.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
    public class BkDrawLetter
    {
        public enum State {

            NotVisible,
            PreTutor,
            PreStarting,
            Starting,
            Drawable,
            Complete,
            Wrong,

        }

        public State m_State;
        private NbrDrawMgr m_DrawArea;
        public BkTrayBase m_LinkedTray;
        /// <summary>
        /// m_StartTime and m_DelayStarting together time the switch from Starting to Drawable; the
        /// delay keeps the last value given, 0.5 seconds until a delayed start changes it.
        /// </summary>
        private float m_StartTime;
        private float m_DelayStarting = 0.5f;
        public int m_NumberToDraw;

        /** Functions */
        public void Close()
        {
            m_State = State.NotVisible;
            m_DrawArea.gameObject.SetActive(false);
        }

        public void SetStatePreTutor()
        {
            m_State = State.PreTutor;
            m_DrawArea.StartPreTutor();
            m_DrawArea.gameObject.SetActive(true);
        }

        public void Create(NbrDrawMgr _DrawArea)
        {
            m_DrawArea = _DrawArea;
            m_State = State.NotVisible;
            m_DrawArea.gameObject.SetActive(false);
        }

        public void Update()
        {
            // The draw manager keeps getting ManualUpdate in every visible state short of
            // Complete, including PreTutor and Wrong.
            if (m_State != State.NotVisible && m_State != State.Complete)
            {
                m_DrawArea.ManualUpdate();

                if (m_State == State.Starting)
                {
                    if (Time.time > m_StartTime + m_DelayStarting)
                    {
                        m_DrawArea.StartTutor();
                        m_State = State.Drawable;
                    }
                }

                if (m_DrawArea.IsComplete())
                {
                    m_State = State.Complete;
                }
            }
        }

        public void HideDrawArea()
        {
            m_State = State.NotVisible;
            // Moves the area far off to the side instead of deactivating it, unlike Close.
            m_DrawArea.transform.localPosition = new Vector3(100.0f, 0.0f, 0.0f);
        }

        public void StartDrawAreaDelayed(BkTrayMgr _TrayMgr, int Col, int Lin, float Delay)
        {
            // StartDrawArea overwrites this state with Starting and resets the start time, so the
            // lasting effect here is the new delay.
            m_State = State.PreStarting;
            m_StartTime = Time.time;
            m_DelayStarting = Delay;
            StartDrawArea(_TrayMgr, Col, Lin);
        }

        public void StartDrawArea(BkTrayMgr _TrayMgr, int Col, int Lin)
        {
            BkTray TrayChest = _TrayMgr.GetTray(Col, Lin);
            m_LinkedTray = TrayChest;

            Vector3 ChestMin = TrayChest.GetLocalExternMin();
            Vector3 ChestMax = TrayChest.GetLocalExternMax();
            Vector3 ChestSize = ChestMax - ChestMin;

            // Fits a square to the tray using its smaller side: extents (0,0) to (2,1) give centre
            // (1,0.5) and scale 1.
            m_DrawArea.transform.localPosition = (ChestMin + ChestMax) * 0.5f;
            float MinSize = Mathf.Min(ChestSize.x, ChestSize.y);
            m_DrawArea.transform.localScale = new Vector3(MinSize, MinSize, 1.0f);
            m_DrawArea.m_Tutor_Speed = 1.0f;
            m_DrawArea.gameObject.SetActive(true);
            BkSoundMgr.Inst.PlaySound("ChestClose", 0.1f);

            // The tray at Col, Lin must be a BkTrayChest, and its goal value is the number drawn.
            // The value passed with the letter is that goal times 10 to the power Col, so goal 3
            // at column 2 gives 300.
            BkTrayChest chestStock = TrayChest as BkTrayChest;
            m_NumberToDraw = chestStock.GetGoalValue();
            NbrDrawLetter Letter = NbDrawLetterBk.GetLetter(m_NumberToDraw, 0.05f, -1.0f);
            m_DrawArea.SetLetter(Letter, BkBasket2.Inst.GetCurrentModel().GetColor(), m_NumberToDraw * Mathf.RoundToInt(Mathf.Pow(10.0f, Col)), 0.0f, 0.0f);

            m_State = State.Starting;
            m_StartTime = Time.time;
            m_DrawArea.GetComponent<BoxCollider>().size = new Vector3(1.0f, 1.0f, 0.1f);
        }

        public void StartDrawAreaDelayed(BkTransfo2 transfo, float Delay)
        {
            m_State = State.PreStarting;
            m_StartTime = Time.time;
            m_DelayStarting = Delay;
            StartDrawArea(transfo);
        }

        public void StartDrawArea(BkTransfo2 transfo)
        {
            m_LinkedTray = transfo;

            Vector3 Center = transfo.GetLocalPos();
            // Both corners sit at centre z minus 1 and the width is twice the radius, so radius
            // 0.5 gives a 1 by 1 area placed one unit below the centre on z.
            Vector3 MinPoint = Center - new Vector3(transfo.m_RadiusInt, transfo.m_RadiusInt, 1.0f);
            Vector3 MaxPoint = Center + new Vector3(transfo.m_RadiusInt, transfo.m_RadiusInt, -1.0f);
            Vector3 ExternSize = MaxPoint - MinPoint;

            m_DrawArea.transform.localPosition = (MinPoint + MaxPoint) * 0.5f;
            float MinSize = Mathf.Min(ExternSize.x, ExternSize.y);
            m_DrawArea.transform.localScale = new Vector3(MinSize, MinSize, 1.0f);
            m_DrawArea.m_Tutor_Speed = 2.0f;
            m_DrawArea.gameObject.SetActive(true);
            BkSoundMgr.Inst.PlaySound("ChestClose", 0.1f);

            m_NumberToDraw = 1;
            NbrDrawLetter Letter = NbDrawLetterBk.GetLetter_LL("1", 0.05f, 0.05f);
            m_DrawArea.SetLetter(Letter, BkBasket2.Inst.GetCurrentModel().GetColor(), BkMathFunc.GetValueOfColumn(transfo.m_ColumnPowerHigh), 0.0f, 0.0f);

            m_State = State.Starting;
            m_StartTime = Time.time;
            m_DrawArea.GetComponent<BoxCollider>().size = new Vector3(1.9f, 1.9f, 0.1f);
        }

        public Transform GetTransform()
        {
            return m_DrawArea.transform;
        }
    }
}
