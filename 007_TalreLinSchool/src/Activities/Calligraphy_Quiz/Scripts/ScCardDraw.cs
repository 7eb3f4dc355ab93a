namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    /// <summary>
    /// A tracing card: its draw area shows the target number's guide (spaced by m_TutorDist) and follows the finger; the
    /// card ends once the number is traced.
    /// </summary>
    public class ScCardDraw : ScCardBase
    {
        public NbrDrawMgr m_DrawArea;
        public float m_TutorDist;
        public float m_FingerDist;
        public float m_Sensitivity;
        public float m_TutorSize;
        public float m_FingerSize;

        private bool m_Writing;

        public void StartWriting()
        {
            m_DrawArea.m_Sensitivity = m_Sensitivity;
            m_DrawArea.SetNumber(m_NumberTarget, m_TutorDist, m_FingerDist);
            m_DrawArea.StartTutor();
            m_Writing = true;
        }

        private void Update()
        {
            if (!m_Writing)
            {
                return;
            }
            m_DrawArea.ManualUpdate();
            if (m_DrawArea.IsComplete())
            {
                m_Writing = false;
                EndDraw();
            }
        }
    }
}
