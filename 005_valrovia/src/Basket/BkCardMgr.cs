/*
 * Builds white or black number cards from prefabs and files them under either the basket folder or
 * the general instance folder. Both public methods funnel into CreateCard_LL. It clones the prefab
 * through BkBasket2's instantiator, adds one or two digit sprites as children and records the
 * number on the card's BkCard.
 */
using TalreLin.School.Utilities;
using UnityEngine;

namespace VALROVIA.Basket
{
    public class BkCardMgr : MonoBehaviour
    {
        public static BkCardMgr Inst;

        /** Prefabs */
        public GameObject m_GOCardWhite;
        public GameObject m_GOCardBlack;

        /** Instance */
        public GameObject m_InstanceDir;
        public GameObject m_InstanceBasketDir;

        /** Functions */
        void Awake()
        {
            Inst = this;
        }

        /// <summary>
        /// Requires BkBasket2.Inst to exist; numbers outside 0 to 99 still produce a card and store
        /// m_Value, but with no digits and a log line.
        /// </summary>
        private GameObject CreateCard_LL(GameObject _Model, int Num, Color _Col, bool _InBasket)
        {
            GameObject go = BkBasket2.Inst.instantiator.InstantiatePrefab(_Model);

            if (Num >= 0 && Num < 10)
            {
                GameObject Dg = NumberTextureUtility.CreateSprite(Num, _Col);
                // Parenting first makes the position and scale that follow relative to the card;
                // the digit's layer copies the prefab's, so cameras cull the card and its digit
                // alike.
                Dg.transform.parent = go.transform;
                Dg.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
                Dg.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                Dg.layer = _Model.layer;
            }
            else if (Num >= 10 && Num < 100)
            {
                // With two digits the layout splits: for 47, the 7 sits centred at 0.7 scale and
                // the 4 sits at 0.35 scale, shifted left by 0.25 and up by 0.1.
                GameObject Dg0 = NumberTextureUtility.CreateSprite((Num % 10), _Col);
                Dg0.transform.parent = go.transform;
                Dg0.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
                Dg0.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
                Dg0.layer = _Model.layer;

                GameObject Dg1 = NumberTextureUtility.CreateSprite((Num / 10), _Col);
                Dg1.transform.parent = go.transform;
                Dg1.transform.localPosition = new Vector3(-0.25f, 0.1f, -0.1f);
                Dg1.transform.localScale = new Vector3(0.35f, 0.35f, 1.0f);
                Dg1.layer = _Model.layer;
            }
            else
            {
                Debug.Log("Number impossible in Card : " + Num);
            }

            if (_InBasket)
            {
                go.transform.parent = m_InstanceBasketDir.transform;
            }
            else
            {
                go.transform.parent = m_InstanceDir.transform;
            }

            go.GetComponent<BkCard>().m_Value = Num;
            return go;
        }

        public GameObject CreateWhiteCard(int Num, Color _Col, bool _InBasket)
        {
            return CreateCard_LL(m_GOCardWhite, Num, _Col, _InBasket);
        }

        public GameObject CreateBlackCard(int Num, Color _Col, bool _InBasket)
        {
            return CreateCard_LL(m_GOCardBlack, Num, _Col, _InBasket);
        }
    }
}
