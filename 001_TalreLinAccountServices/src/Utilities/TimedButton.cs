using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TalreLin.AccountServices.Utilities
{
    /// <summary>
    /// A button that acts only when held down for its duration (so a passing touch does not reset a question):
    /// TimerEnd fires once the hold reaches it.
    /// </summary>
    public class TimedButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public class TimedButtonEvent : UnityEvent<TimedButton>
        {
        }

        [SerializeField] private float duration = 1f;

        public TimedButtonEvent TimerEnd = new TimedButtonEvent();

        private float pressTime = -1;

        public void OnPointerDown(PointerEventData eventData)
        {
            pressTime = Time.time;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pressTime = -1;
        }

        void Update()
        {
            if (pressTime >= 0 && Time.time - pressTime >= duration)
            {
                pressTime = -1;
                TimerEnd.Invoke(this);
            }
        }
    }
}
