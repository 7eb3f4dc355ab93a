/*
 * Drives an end-of-demo button widget. It exposes the button's interactable flag and sets an
 * image's fill amount. It also toggles a pulse mode that shows the arrow image and makes Update
 * oscillate the object's scale. Start resets the fill to zero and turns pulsing off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Demo
{
    public class BT_EndDemo : MonoBehaviour
    {
        [SerializeField] private Button ButtonGoTo;
        [SerializeField] private Image SliderFill;
        [SerializeField] private Image Arrow;
        private bool m_IsPulsing;
        // Start is called before the first frame update
        void Start()
        {
            SetFillRatio(0);
            SetPulse(false);
        }

        // Update is called once per frame
        void Update()
        {
            float _p = 1f;
            if (m_IsPulsing)
            {
                // Scale swings between 0.85 and 1.05 (0.95 ± 0.1); at 16 rad/s one cycle takes
                // about 0.39 s.
                _p = 0.95f + 0.1f * Mathf.Cos(Time.time * 16f);
            }
            // Runs every frame, so when pulsing stops the scale returns to 1 on the next frame; z
            // always stays 1.
            transform.localScale = new Vector3(_p, _p, 1);
        }

        public void SetPulse(bool _b)
        {
            m_IsPulsing = _b;
            Arrow.gameObject.SetActive(_b);
        }

        public bool GetInteractable()
        {
            return ButtonGoTo.interactable;
        }

        public void SetInteractable(bool _b)
        {
            ButtonGoTo.interactable = _b;
        }

        public void SetFillRatio(float N)
        {
            SliderFill.fillAmount = N;
        }

    }
}
