using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// The items lying on one tray, in the order they arrived.
    /// </summary>
    public class BkTrayItemMgr
    {
        private List<BkItemBase> m_LItem = new List<BkItemBase>();

        public int CountNbItem() { return m_LItem.Count; }
        public BkItemBase GetItem(int i) { return m_LItem[i]; }
        public void AddItem(BkItemBase _Item) { m_LItem.Add(_Item); }
        public void RemoveItem(BkItemBase _Item) { m_LItem.Remove(_Item); }

        public int CountNbItem(BkItemBase.ModelType _Type)
        {
            return m_LItem.FindAll(i => i.m_ModelType == _Type).Count;
        }

        /// <summary>
        /// The item nearest to the point within the distance, other than the one excluded, or null.
        /// </summary>
        public BkItemBase FindNearest(Vector3 _Pos, float _MaxDist, BkItemBase _Exclude)
        {
            BkItemBase nearest = null;
            float best = _MaxDist;
            foreach (BkItemBase item in m_LItem)
            {
                if (item == _Exclude)
                {
                    continue;
                }
                Vector2 diff = item.GetPos() - _Pos;
                if (diff.magnitude <= best)
                {
                    best = diff.magnitude;
                    nearest = item;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The first item of that type, or null.
        /// </summary>
        public BkItemBase Find(BkItemBase.ModelType _Type)
        {
            return m_LItem.Find(i => i.m_ModelType == _Type);
        }
    }
}
