/*
 * Each frame reads the left mouse button. While it is held, strokes are inked into a square grid
 * of colours. Once it has been up long enough after ink was laid, the grid becomes a texture, the
 * injected recognizer reads a digit from it, the grid is cleared, and the digit goes to the
 * ScCardReco above this object.
 */
using TalreLin.NumberRecognitionBox.NumberRecognizer;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    /// <summary>
    /// Records what the finger writes over areaToWrite (ink on a 112 x 112 bitmap) and, a second after the finger last
    /// left, has the recognizer read the digit and gives it to its card.
    /// </summary>
    public class ScDigitRecorder : MonoBehaviour
    {
        /// <summary>
        /// Grid cells run from 0 to Side along each axis of areaToWrite's rect; the pen radius Side
        /// / 12 is about 9.3 cells.
        /// </summary>
        private const int Side = 112;
        private const float ReadDelay = 1f;

        public RectTransform areaToWrite;

        [Inject]
        private NumberRecognizerBarracuda recognizer;

        private SgSignal<Color> m_Ink;
        private Texture2D m_Drawing;
        private bool m_Written;
        private float m_LastWrite;
        private bool m_WasDown;
        private P2i m_Last;

        public void Reset()
        {
            m_Ink = new SgSignal<Color>(Side, Side);
            // Clears the ink and m_Written but keeps m_WasDown and m_Last, so a stroke still held
            // goes on joining its last point.
            m_Ink.SetAll(Color.white, null);
            m_Written = false;
        }

        private void Update()
        {
            if (m_Ink == null)
            {
                // Builds the grid on the first frame when Reset has not run yet.
                Reset();
            }
            bool down = Input.GetMouseButton(0);
            if (down)
            {
                Vector2 local = areaToWrite.InverseTransformPoint(Input.mousePosition);
                Rect rect = areaToWrite.rect;
                // Maps the pointer into grid cells, e.g. the rect's centre gives (56, 56) and its
                // bottom-left corner (0, 0).
                var point = new P2i(Mathf.RoundToInt((local.x - rect.x) / rect.width * Side), Mathf.RoundToInt((local.y - rect.y) / rect.height * Side));
                // A stroke must start inside the area, but once started it keeps inking outside
                // it, with cells beyond 0..Side.
                if (rect.Contains(local) || m_WasDown)
                {
                    // The first point of a stroke draws a dot; later points join the previous one.
                    m_Ink.SetCapsule(m_WasDown ? m_Last : point, point, Side / 12f, Color.black);
                    m_Last = point;
                    m_Written = true;
                    m_LastWrite = Time.time;
                    m_WasDown = true;
                }
            }
            else
            {
                m_WasDown = false;
                if (m_Written && Time.time > m_LastWrite + ReadDelay)
                {
                    SgColor.TextureFromColor(ref m_Drawing, m_Ink);
                    int digit = recognizer.Recognize(m_Drawing);
                    // Clears before handing the digit on, so the next number starts on a blank
                    // grid.
                    Reset();
                    GetComponentInParent<ScCardReco>().Recognized(digit);
                }
            }
        }
    }
}
