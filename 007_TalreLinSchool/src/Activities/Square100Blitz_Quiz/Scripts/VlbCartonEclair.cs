using System.Collections.Generic;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;

namespace TalreLin.School.Activities.Square100Blitz_Quiz.Scripts
{
    /// <summary>
    /// A flash card of a value out of the hundred square: one card per ten (a strip of ten squares) and one per
    /// unit (a square), side by side, left to right, a gap apart.
    /// </summary>
    public class VlbCartonEclair : ValuableBase
    {
        private const float Square = 0.3f;

        [SerializeField]
        private float m_Gap = 0.1f;

        private readonly List<Transform> m_Cards = new List<Transform>();

        public override void SetValue(float _value, float _valueMax = 1000)
        {
            base.SetValue(_value, _valueMax);
            m_Cards.ForEach(c => Destroy(c.gameObject));
            m_Cards.Clear();
            for (int i = 0; i < IntValue; i += i + 10 <= IntValue ? 10 : 1)
            {
                bool ten = i + 10 <= IntValue;
                var card = new GameObject(ten ? "Ten" : "One").AddComponent<SpriteRenderer>();
                card.transform.SetParent(transform, false);
                card.transform.localScale = new Vector3(Square, ten ? 10 * Square : Square, 1f);
                m_Cards.Add(card.transform);
            }
            ChangeGapBetweencards(m_Gap);
        }

        public void ChangeGapBetweencards(float _gap)
        {
            m_Gap = _gap;
            for (int i = 0; i < m_Cards.Count; i++)
            {
                m_Cards[i].localPosition = new Vector3(i * (Square + m_Gap), 0f, 0f);
            }
        }
    }
}
