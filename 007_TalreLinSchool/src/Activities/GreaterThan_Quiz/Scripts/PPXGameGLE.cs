using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.GreaterThan_Quiz.Scripts
{
    /// <summary>
    /// The greater / less / equal game: two numbers, and the pupil gives the PacPix the sign between them.
    /// </summary>
    public class PPXGameGLE : PPXGameBase
    {
        /// <summary>When set, the PacPix of the last answer is removed before the next question comes.</summary>
        public bool m_KillPacPixBeforeBeat = true;

        [SerializeField] private PacPixMgr m_PacPix;
        [SerializeField] private Text m_LeftNumber;
        [SerializeField] private Text m_RightNumber;

        private int m_Left;
        private int m_Right;
        private bool m_Finished;

        protected override void Awake()
        {
            base.Awake();
            OnQuizFinished += () => m_Finished = true;
        }

        public bool HasFinishedQuiz()
        {
            return m_Finished;
        }

        public override void ComputeConfig(GreaterThanQuizConfig config)
        {
            base.ComputeConfig(config);
            if (m_KillPacPixBeforeBeat)
            {
                m_PacPix.Kill();
            }
            m_Left = Random.Range(config.MinValue, config.MaxValue + 1);
            m_Right = Random.Range(config.MinValue, config.MaxValue + 1);
            m_LeftNumber.text = m_Left.ToString();
            m_RightNumber.text = m_Right.ToString();
        }

        /// <summary>The pupil's sign: -1 for "&lt;", 0 for "=", 1 for "&gt;".</summary>
        public void Answer(int sign)
        {
            m_PacPix.Show(sign);
            if (sign == m_Left.CompareTo(m_Right))
            {
                RightAnswer();
            }
            else
            {
                WrongAnswer();
            }
        }
    }
}
