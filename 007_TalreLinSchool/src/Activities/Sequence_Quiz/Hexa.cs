/*
 * Shows a number as a child valuable under m_Root, drawn over either a hexagon or a circle sprite,
 * and scaled to fit the box collider m_BxCol. A float value is passed to the current child, and
 * the child is then repacked. If there is no child yet, the value is rounded and a new child is
 * built from the prefab that m_VlbBk returns for m_Type. SetVlb adopts an existing instance
 * instead. Clear and SetType change the stored value without building a new child.
 */
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.Sequence_Quiz
{
    public class Hexa : ValuableBase
    {
        [Inject]
        ValueableBk m_VlbBk;

        [SerializeField]
        GameObject m_Root;
        [SerializeField]
        BoxCollider m_BxCol;

        [SerializeField]
        SpriteRenderer m_SpriteRnd;

        ValuableBase m_Vlb;

        /// <summary>
        /// Key passed to m_VlbBk.GetVlb to choose which prefab the child is made from. It changes
        /// only when a lookup succeeds or SetType is called.
        /// </summary>
        string m_Type = "Chiffres2";

        [SerializeField]
        SpriteRenderer m_HexaSprite;
        [SerializeField]
        SpriteRenderer m_CircleSprite;

        /// <summary>
        /// The shown code never reads or writes this flag.
        /// </summary>
        public bool m_IsLock = true;

        string m_Placeholder = "…";


        /// <summary>
        /// The two mode methods must run before SetColor when the prefab has no m_SpriteRnd set,
        /// because they decide which renderer receives the colour.
        /// </summary>
        public void SetHexaMode()
        {
            m_HexaSprite.gameObject.SetActive(true);
            m_SpriteRnd = m_HexaSprite;

            m_CircleSprite.gameObject.SetActive(false);
        }

        public void SetCircleMode()
        {
            m_CircleSprite.gameObject.SetActive(true);
            m_SpriteRnd = m_CircleSprite;

            m_HexaSprite.gameObject.SetActive(false);
        }

        public void SetColor(Color _col)
        {
            m_SpriteRnd.color = _col;
        }

        public string Type { get { return m_Type; } }

        /// <summary>
        /// If a child exists, the value goes to the child and it is repacked. Otherwise a child is
        /// built: for example, 2.6 rounds to 3, SetValue_LL instantiates the prefab, and its call
        /// to SetValue(3) resolves back to this overload, which now takes the first branch.
        /// </summary>
        public override void SetValue(float _value, float _valueMax = 1000)
        {
            base.SetValue(_value, _valueMax);
            if (m_Vlb != null)
            {
                m_Vlb.SetValue(_value);
                PackContent();
            }
            else
            {
                SetValue(Mathf.RoundToInt(_value), m_Type);
            }
        }

        /// <summary>
        /// When GetVlb returns null, m_Type and the current child are both left unchanged.
        /// </summary>
        public void SetValue(int _value, string _type)
        {
            ValuableBase vlb = m_VlbBk.GetVlb(_type);
            if (vlb != null)
            {
                m_Type = _type;
                SetValue_LL(_value, vlb);
            }
        }

        /// <summary>
        /// With no child yet, one is built for -1 so that a TextMesh exists whose text can be
        /// replaced.
        /// </summary>
        public void SetValueToPlaceHolder()
        {
            if(m_Vlb==null)
            {
                SetValue(-1, m_Type);
            }
            TextMesh[] texts = m_Vlb.GetComponentsInChildren<TextMesh>();
            if (texts == null || texts.Length < 1)
                return;
            texts[0].text = m_Placeholder;
        }

        public void Refresh()
        {
            SetValue(IntValue, m_Type);
        }

        void SetValue_LL(int _value, ValuableBase _prefab)
        {
            // Old children are removed first, so m_Root holds at most the one child built here.
            m_Root.ClearAllChild();
            m_Vlb = null;
            m_Vlb = instantiator.InstantiatePrefabForComponent<ValuableBase>(_prefab);
            m_Vlb.transform.SetParent(m_Root.transform);
            m_Vlb.transform.localPosition = Vector3.zero;
            SetValue(_value);
        }

        public void SetVlb(ValuableBase _vlb)
        {
            m_Root.ClearAllChild();
            m_Vlb = null;
            m_Vlb = _vlb;
            // Box colliders are removed from the adopted instance before it is parented. Its
            // IntValue is then replayed through SetValue, which makes the instance repack itself.
            m_Vlb.gameObject.DestroyAll<BoxCollider>();
            m_Vlb.transform.SetParent(m_Root.transform);
            m_Vlb.transform.localPosition = Vector3.zero;
            SetValue(m_Vlb.IntValue);
        }

        void PackContent()
        {
            new Packer(m_BxCol) { m_FitScale = true, m_AllowReduce = true, m_AllowFill = true }.Pack(m_Vlb.LChild, null);
        }

        public void Clear()
        {
            // The value is set on the field directly rather than through SetValue, so no new child
            // is built.
            m_Value = 0f;
            m_Root.ClearAllChild();
            m_Vlb = null;
        }

        public void SetType(string _type, bool _refresh = false)
        {
            m_Type = _type;
            // Only the base value is changed, so the existing child keeps its old display until
            // Refresh rebuilds it from IntValue.
            base.SetValue(-1);
            if (_refresh)
                Refresh();
        }

    }
}
