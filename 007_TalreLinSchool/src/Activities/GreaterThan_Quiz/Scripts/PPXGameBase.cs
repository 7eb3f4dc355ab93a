using TalreLin.School.Core.Activities.Quiz;
using UnityEngine;

namespace TalreLin.School.Activities.GreaterThan_Quiz.Scripts
{
    /// <summary>
    /// One of the games GreaterThanGame switches between: its board is shown while it runs.
    /// </summary>
    public abstract class PPXGameBase : ActivityQuizController<GreaterThanQuizConfig>
    {
        [SerializeField] protected GameObject m_Board;

        public virtual void StartPPXGame()
        {
            m_Board.SetActive(true);
        }

        public virtual void StopPPXGame()
        {
            m_Board.SetActive(false);
        }
    }
}
