using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// One cell of the column grid: the items of one column in one line, or the card showing
    /// their number when the exercise shows cards.
    /// </summary>
    public class BkTray : BkTrayBase
    {
        public int m_Column;
        public int m_Line;
        public GameObject m_GOCard;
        public BkTrayItemMgr m_TrayItemMgr = new BkTrayItemMgr();
        /// <summary>
        /// This column lent ten to the column below it.
        /// </summary>
        public bool m_CarryHasBeenUsed;
        /// <summary>
        /// This column received ten from the column above it.
        /// </summary>
        public bool m_CarryHasAddedTen;

        private Vector3 m_ExternHalfSize;

        public BkTray(string _Name, Transform _Parent, Vector3 _LocalPos, Vector3 _Size, int _Column, int _Line)
        {
            m_Column = _Column;
            m_Line = _Line;
            m_ExternHalfSize = _Size * 0.5f;
            m_InternHalfSize = m_ExternHalfSize - new Vector3(0.3f, 0.2f, 0f);
            CreateGO(_Name, _Parent, _LocalPos);
        }

        public Vector3 GetLocalExternMin() { return GetLocalPos() - m_ExternHalfSize; }
        public Vector3 GetLocalExternMax() { return GetLocalPos() + m_ExternHalfSize; }

        public override bool Contains(Vector3 _WorldPos)
        {
            Vector3 d = _WorldPos - GetPos();
            return Mathf.Abs(d.x) <= m_ExternHalfSize.x && Mathf.Abs(d.y) <= m_ExternHalfSize.y;
        }

        /// <summary>
        /// The point of the inner box nearest to a world point, at the point's depth.
        /// </summary>
        public Vector3 FindNearestGlobalInternPos(Vector3 _WorldPos)
        {
            Vector3 min = GetGlobalInternMin();
            Vector3 max = GetGlobalInternMax();
            return new Vector3(Mathf.Clamp(_WorldPos.x, min.x, max.x), Mathf.Clamp(_WorldPos.y, min.y, max.y), _WorldPos.z);
        }

        /// <summary>
        /// A card with the number, over the tray, in the model's colour.
        /// </summary>
        public GameObject CreateCard(int _Num)
        {
            GameObject card = BkCardMgr.Inst.CreateWhiteCard(_Num, BkBasket2.Inst.GetCurrentModel().GetColor(), false);
            card.transform.position = GetPos() + new Vector3(0f, 0f, -0.5f);
            return card;
        }

        /// <summary>
        /// Replaces the tray's card by one with the new number, at the same place.
        /// </summary>
        public void ChangeCardTo(int _Num)
        {
            GameObject card = CreateCard(_Num);
            if (m_GOCard != null)
            {
                card.transform.position = m_GOCard.transform.position;
                Object.Destroy(m_GOCard);
            }
            m_GOCard = card;
        }
    }
}
