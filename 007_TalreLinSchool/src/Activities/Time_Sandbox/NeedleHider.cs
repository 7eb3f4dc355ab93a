/*
 * Toggles a linked needle image on click and shows an ok or ko sprite on the first child. It
 * passes the new visibility to the optional digit mapper and to Callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace TalreLin.School.Activities.Time_Sandbox
{
    public class NeedleHider : MonoBehaviour, IPointerClickHandler
    {
        public delegate void CallbackType(bool _active);

        [SerializeField]
        private Image m_needleLinked;

        [SerializeField]
        private Sprite m_ok;

        [SerializeField]
        private Sprite m_ko;

        [SerializeField]
        private TimeDigitMapper m_digitMapper;

        private Image m_feedback;

        public CallbackType Callback;

        private void Awake()
        {
            // GetChild(0) needs at least one child, and that child must carry an Image.
            m_feedback = transform.GetChild(0).GetComponent<Image>();
        }

        public void OnPointerClick(PointerEventData _eventData)
        {
            // The value is the state after toggling, so hiding a visible needle gives false, which
            // selects m_ko.
            bool activeBeforeSwitch = m_needleLinked.enabled = !m_needleLinked.enabled;
            m_feedback.sprite = (activeBeforeSwitch) ? m_ok : m_ko;
            if (m_digitMapper)
            {
                m_digitMapper.Show(_show: activeBeforeSwitch);
            }

            if (Callback != null)
            {
                Callback(activeBeforeSwitch);
            }
        }
    }
}
