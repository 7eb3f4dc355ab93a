/*
 * Tints the slot image: while Highlight is set the colour pulses between white and the highlight
 * colour, otherwise it eases back to white.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CardLine.Card.View
{
    public class CardSlot : MonoBehaviour
    {
        [SerializeField]
        private Image image;

        [SerializeField]
        private Color hightlightColor;

        public float highlightSpeed = 2f;

        public bool Highlight { get; set; }

        void Update()
        {
            if (Highlight)
            {
                // PingPong goes 0→1→0, so with highlightSpeed 2 one white-to-highlight-to-white
                // cycle takes one second.
                image.color = Color.Lerp(Color.white, hightlightColor, Mathf.PingPong(Time.time * highlightSpeed, 1));
            }
            else
            {
                image.color = Color.Lerp(image.color, Color.white, 0.4f);
            }
        }
    }
}
