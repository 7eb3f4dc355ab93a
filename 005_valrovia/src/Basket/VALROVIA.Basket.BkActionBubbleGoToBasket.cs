/*
 * Plays a short animation of a bubble object, found under the basket singleton and reused across
 * runs, showing the negated asked count in the given colour. StartAction places and shows the
 * bubble at the starting point and records the start time. Each Update_LL call then moves it
 * toward the basket's subtract sign and scales it, returning true until the duration has passed.
 * EndAction, Abort and HideBubble all just hide the bubble.
 */
using UnityEngine;
using VALROVIA.Core;
using VALROVIA.Core.Math;

namespace VALROVIA.Basket
{
    public class BkActionBubbleGoToBasket : ActionBase
    {
        private int m_NbAsked;
        private Color m_Color;

        private Vector3 m_StartingPos;
        private Vector3 m_EndingPos;
        private float m_Duration = 1.5f;
        private float m_StartTime;

        private ActionInterpolate m_ActionX;
        private ActionInterpolate m_ActionY;
        private ActionInterpolate m_ActionZ;

        private GameObject m_GOBubble;

        public BkActionBubbleGoToBasket(int _NbAsked, Color _color, BkCounter _Counter, Vector3 _StartingPos)
        {
            m_NbAsked = _NbAsked;
            m_Color = _color;
            m_StartingPos = _StartingPos;
        }

        override public void StartAction()
        {
            if (m_GOBubble == null)
            {
                m_GOBubble = BkBasket2.Inst.transform.Find("Bubble").gameObject;
            }

            TextMesh tm = m_GOBubble.transform.GetComponentInChildren<TextMesh>();
            tm.text = (-m_NbAsked).ToString();
            // The digit count ignores the minus sign in the label: for 150, Log10 is about 2.18,
            // giving 3 digits and a character size of 0.13; 1000 gives 4 digits and 0.11.
            int digits = Mathf.FloorToInt(Mathf.Log10(m_NbAsked)) + 1;
            if (digits < 3)
            {
                tm.characterSize = 0.15f;
            }
            else
            {
                tm.characterSize = 0.15f - 0.02f * (digits - 2);
            }

            tm.color = m_Color;

            m_GOBubble.transform.position = m_StartingPos;
            m_GOBubble.SetActive(true);
            m_StartTime = Time.time;
        }

        public override bool Update_LL()
        {
            if (m_GOBubble == null)
            {
                return false;
            }

            // The target is read every frame, so the bubble follows the sign if it moves.
            m_EndingPos = BkBasket2.Inst.m_SignNegSubstract.transform.position;
            float elapsedTime = Time.time - m_StartTime;

            // Position
            Vector3 pos;
            float dist_X = m_EndingPos.x - m_StartingPos.x;
            // Each axis adds an eased offset, running from zero to the full distance, to the
            // starting position.
            pos.x = m_StartingPos.x + ((float)Interpolation.Interpolate(0, 0 + dist_X, elapsedTime, m_Duration, Ease.OutQuint));
            float dist_Y = m_EndingPos.y - m_StartingPos.y;
            pos.y = m_StartingPos.y + ((float)Interpolation.Interpolate(0, 0 + dist_Y, elapsedTime, m_Duration, Ease.OutElastic));
            pos.z = -15;
            m_GOBubble.transform.position = pos;

            // Scale
            float maxScale = 1.4f;
            float scale = maxScale;
            // Scale grows linearly to 1.4 over the first quarter, holds, then shrinks to 0.8 over
            // the last quarter; with 1.5 s, it is 0.7 at 0.1875 s and 0.8 at 1.5 s.
            if (elapsedTime < m_Duration / 4)
            {
                scale = maxScale * 4 * elapsedTime / m_Duration;
            }
            if (elapsedTime > m_Duration * 3 / 4)
            {
                float ratio = ((elapsedTime - m_Duration * 3 / 4) * 4) / m_Duration;
                scale = maxScale - ((maxScale - 0.8f) * ratio);
            }
            m_GOBubble.transform.localScale = new Vector3(scale, scale, 1);

            if (Time.time >= m_StartTime + m_Duration)
            {
                m_GOBubble.SetActive(false);
                return false;
            }

            return true;
        }

        override public void Abort()
        {
            EndAction();
            base.Abort();
        }

        public override void EndAction()
        {
            if (m_GOBubble != null)
            {
                m_GOBubble.SetActive(false);
            }
        }

        public void HideBubble()
        {
            if (m_GOBubble != null)
            {
                m_GOBubble.SetActive(false);
            }
        }
    }
}
