using UnityEngine;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    /// <summary>
    /// A freehand card: its recorder reads each number written on it. The target number ends the card; another one shows
    /// the wrong background and costs a try, and the card fails once m_NbTry tries are spent.
    /// </summary>
    public class ScCardReco : ScCardBase
    {
        public Sprite m_CardBGWrong;
        public int m_NbTry;

        private int m_Tries;
        private Sprite m_CardBG;

        private void Start()
        {
            m_CardBG = m_BGImage.sprite;
            AddToReset(() =>
            {
                m_Tries = 0;
                m_BGImage.sprite = m_CardBG;
            });
        }

        public void Recognized(int _number)
        {
            if (m_Tries >= m_NbTry)
            {
                return;
            }
            if (_number == m_NumberTarget)
            {
                m_Tries = m_NbTry;
                EndDraw();
                return;
            }
            m_BGImage.sprite = m_CardBGWrong;
            if (++m_Tries == m_NbTry)
            {
                EndFail();
            }
        }
    }
}
