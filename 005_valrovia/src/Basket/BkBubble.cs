using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// A speech bubble made by BkBubbleMgr: up to two numbers and two icons (a bubble icon or an
    /// item model's icon), a colour, and an action run when the bubble is tapped.
    /// </summary>
    public class BkBubble : Touchable
    {
        public TextMesh m_Text1;
        public TextMesh m_Text2;
        public Transform m_Icon1;
        public Transform m_Icon2;

        private System.Action m_Action;

        public void SetInt1(int _Num) { m_Text1.text = _Num.ToString(); }
        public void SetInt2(int _Num) { m_Text2.text = _Num.ToString(); }
        public void SetColor1(Color _Col) { m_Text1.color = _Col; }
        public void SetIcon1(BkBubbleMgr.IconEnum _Icon) { Place(BkBubbleMgr.Inst.InstantiateIcon(_Icon), m_Icon1); }
        public void SetIcon2(BkBubbleMgr.IconEnum _Icon) { Place(BkBubbleMgr.Inst.InstantiateIcon(_Icon), m_Icon2); }
        public void SetModel1(string _Model, int _Column) { Place(BkModelBk.GetModel(_Model).CreateIcon(_Column), m_Icon1); }
        public void SetModel2(string _Model) { Place(BkModelBk.GetModel(_Model).CreateIcon(0), m_Icon2); }
        public void SetAction(System.Action _Action) { m_Action = _Action; }

        public override void OnTouchUp()
        {
            if (m_Action != null)
            {
                m_Action();
            }
        }

        private static void Place(GameObject _Icon, Transform _Slot)
        {
            _Icon.SetActive(true);
            _Icon.transform.SetParent(_Slot, false);
            _Icon.transform.localPosition = Vector3.zero;
        }
    }
}
