/*
 * Builds the basket's floating bubble objects from a fixed set of prefabs and looks up icon models
 * by name in the scene. Each Create method clones one prefab through the Zenject instantiator, so
 * injected fields on the clone get filled. It then parents the clone under m_InstanceDir and fills
 * the clone's BkBubble with numbers, colours, icons or model names and the click action before
 * returning it. Other code reaches the manager through the static Inst, which is set only once
 * Awake has run.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.Basket
{
    public class BkBubbleMgr : MonoBehaviour
    {
        /// <summary>
        /// Each member's ToString name is used as a child path under the scene object IconBk, so
        /// renaming a member means its icon model is no longer found.
        /// </summary>
        public enum IconEnum
        {
            Apple,
            Tree,
            Fish,
            Fisherman,
            Coin,
            Diams,
            Stone,
            Gold,
            Bee,
            Alea,
            Food,
            FoodA,
            FoodB,
            FoodC,
            Excavator,
            Candy,
        }

        /// <summary>
        /// Set in Awake, so the last instance to wake wins, and reads made before any Awake get
        /// null.
        /// </summary>
        public static BkBubbleMgr Inst;
        [Inject] private IInstantiator instantiator;

        /** Prefabs */
        public GameObject m_GOBubbleInt;
        public GameObject m_GOBubbleIcon;
        public GameObject m_GOBubbleIntIcon;
        public GameObject m_GOBubbleIntIconIcon;
        public GameObject m_GOBubbleIntIconIntIcon;
        public GameObject m_GOBubbleMap;

        /** Prefabs */
        public GameObject m_GOIconIcon;

        /** Instance */
        public GameObject m_InstanceDir;

        /** Functions */
        void Awake()
        {
            Inst = this;
        }

        public GameObject InstantiateIcon(IconEnum _Icon)
        {
            // GameObject.Find only sees active objects, so IconBk and the named child must be
            // active in the scene; the found object is used as a template and cloned, not moved.
            GameObject ModelIcon = GameObject.Find("IconBk/" + _Icon.ToString());
            var go = instantiator.InstantiatePrefab(ModelIcon);
            return go;
        }

        /// <summary>
        /// Returns the scene template itself, not a copy, so changes made to the result carry into
        /// every later InstantiateIcon clone.
        /// </summary>
        public GameObject GetIcon(IconEnum _Icon)
        {
            return GameObject.Find("IconBk/" + _Icon.ToString());
        }

        public BkBubble CreateBubbleInt(int _Num, Color _Col, System.Action _Action)
        {
            var _gOBubble = instantiator.InstantiatePrefab(m_GOBubbleInt);
            // Setting transform.parent keeps the clone's world position, so bubbles are grouped
            // under m_InstanceDir without being moved.
            _gOBubble.transform.parent = m_InstanceDir.transform;
            BkBubble _Bubble = _gOBubble.GetComponent<BkBubble>();
            _Bubble.SetInt1(_Num);
            _Bubble.SetColor1(_Col);
            _Bubble.SetAction(_Action);
            return _Bubble;
        }

        public BkBubble CreateBubbleIcon(IconEnum _Icon, System.Action _Action)
        {
            var go = instantiator.InstantiatePrefab(m_GOBubbleIcon);
            go.transform.parent = m_InstanceDir.transform;
            BkBubble _Bubble = go.GetComponent<BkBubble>();
            _Bubble.SetIcon1(_Icon);
            _Bubble.SetAction(_Action);
            return _Bubble;
        }

        /// <summary>
        /// The string overloads pass a model name to BkBubble.SetModel1 instead of an enum icon;
        /// this one always uses column 0.
        /// </summary>
        public BkBubble CreateBubbleIcon(string _Model, System.Action _Action)
        {
            var go = instantiator.InstantiatePrefab(m_GOBubbleIcon);
            go.transform.parent = m_InstanceDir.transform;
            BkBubble _Bubble = go.GetComponent<BkBubble>();
            _Bubble.SetModel1(_Model, 0);
            _Bubble.SetAction(_Action);
            return _Bubble;
        }

        public BkBubble CreateBubbleIcon(string _Model, int _Column, System.Action _Action)
        {
            var go = instantiator.InstantiatePrefab(m_GOBubbleIcon);
            go.transform.parent = m_InstanceDir.transform;
            BkBubble _Bubble = go.GetComponent<BkBubble>();
            _Bubble.SetModel1(_Model, _Column);
            _Bubble.SetAction(_Action);
            return _Bubble;
        }

        /// <summary>
        /// Unlike the other factories, a caller-supplied parent replaces m_InstanceDir; Unity's
        /// bool test on parent also falls back to m_InstanceDir when parent is a destroyed object.
        /// </summary>
        public BkBubble CreateBubbleIntIcon(int _Num, string _Model, System.Action _Action, Transform parent = null)
        {
            var _gOBubble = instantiator.InstantiatePrefab(m_GOBubbleIntIcon);
            _gOBubble.transform.parent = parent ? parent : m_InstanceDir.transform;
            BkBubble _Bubble = _gOBubble.GetComponent<BkBubble>();
            _Bubble.SetInt1(_Num);
            _Bubble.SetModel1(_Model, 0);
            _Bubble.SetAction(_Action);
            return _Bubble;
        }

        public BkBubble CreateBubbleIntIconIcon(int _Num, string _Model1, string _Model2, System.Action _Action)
        {
            var _gOBubble = instantiator.InstantiatePrefab(m_GOBubbleIntIconIcon);
            _gOBubble.transform.parent = m_InstanceDir.transform;
            BkBubble _Bubble = _gOBubble.GetComponent<BkBubble>();
            _Bubble.SetInt1(_Num);
            _Bubble.SetModel1(_Model1, 0);
            _Bubble.SetModel2(_Model2);
            _Bubble.SetAction(_Action);
            return _Bubble;
        }

        /// <summary>
        /// Uses the same prefab as the string overload, but the second slot takes an enum icon
        /// through SetIcon2.
        /// </summary>
        public BkBubble CreateBubbleIntIconIcon(int _Num, string _Model1, IconEnum _Icon2, System.Action _Action)
        {
            var _gOBubble = instantiator.InstantiatePrefab(m_GOBubbleIntIconIcon);
            _gOBubble.transform.parent = m_InstanceDir.transform;
            BkBubble _Bubble = _gOBubble.GetComponent<BkBubble>();
            _Bubble.SetInt1(_Num);
            _Bubble.SetModel1(_Model1, 0);
            _Bubble.SetIcon2(_Icon2);
            _Bubble.SetAction(_Action);
            return _Bubble;
        }

        public BkBubble CreateBubbleIntIconIntIcon(int _Num1, string _Model1, int _Num2, string _Model2, System.Action _Action)
        {
            var _gOBubble = instantiator.InstantiatePrefab(m_GOBubbleIntIconIntIcon);
            _gOBubble.transform.parent = m_InstanceDir.transform;
            BkBubble _Bubble = _gOBubble.GetComponent<BkBubble>();
            _Bubble.SetInt1(_Num1);
            _Bubble.SetModel1(_Model1, 0);
            _Bubble.SetInt2(_Num2);
            _Bubble.SetModel2(_Model2);
            _Bubble.SetAction(_Action);
            return _Bubble;
        }

        /// <summary>
        /// The action is optional here, and null is handed to SetAction as is.
        /// </summary>
        public BkBubble CreateBubbleMap(IconEnum icon, System.Action action = null)
        {
            var _gOBubble = instantiator.InstantiatePrefab(m_GOBubbleMap);
            _gOBubble.transform.parent = m_InstanceDir.transform;
            BkBubble _Bubble = _gOBubble.GetComponent<BkBubble>();
            _Bubble.SetIcon1(icon);
            _Bubble.SetAction(action);
            return _Bubble;
        }
    }
}
