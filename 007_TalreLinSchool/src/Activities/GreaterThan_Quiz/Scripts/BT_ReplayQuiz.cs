/*
 * Forwards a pointer click on this object to the assigned GreaterThanDemo's RestartQuiz, which
 * reloads the quiz scene with the demo config.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TalreLin.School.Activities.GreaterThan_Quiz.Scripts
{
    public class BT_ReplayQuiz : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private GreaterThanDemo m_Demo;

        #region IPointerClickHandler implementation

        public void OnPointerClick(PointerEventData pointerEventData)
        {
            m_Demo.RestartQuiz();
        }

        #endregion
    }
}
