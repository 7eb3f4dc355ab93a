using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    /// <summary>
    /// A calligraphy card: its background and the number it expects. It ends with EndDrawCardEvent when the number is
    /// written, or EndFailCardEvent when the child could not; Reset runs the actions added to start it again.
    /// </summary>
    public class ScCardBase : MonoBehaviour
    {
        public delegate void EndCardEventType(Image _BGImage);
        public event EndCardEventType EndDrawCardEvent;
        public event EndCardEventType EndFailCardEvent;

        public Image m_BGImage;
        public int m_NumberTarget;

        private Action m_OnReset;

        public void AddToReset(Action _action)
        {
            m_OnReset += _action;
        }

        public void Reset()
        {
            m_OnReset?.Invoke();
        }

        protected void EndDraw()
        {
            EndDrawCardEvent?.Invoke(m_BGImage);
        }

        protected void EndFail()
        {
            EndFailCardEvent?.Invoke(m_BGImage);
        }
    }
}
