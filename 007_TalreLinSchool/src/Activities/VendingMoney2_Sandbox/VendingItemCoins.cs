/*
 * Shows one coin of a given value under m_Root. Each Refresh empties the root and instantiates the
 * "CoinsDragable" valuable with the requested value. It then strips the avoidance, drag and
 * collider components, moves the coin to the "XRay" layer and lays out its children with a Packer.
 */
using TalreLin.School.Core.Tools.Nums.Scripts;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.VendingMoney2_Sandbox{
    
    public class VendingItemCoins : MonoBehaviour
    {
        [Inject]
        private IInstantiator instantiator;

        [Inject]
        private ValueableBk m_VlbBk;

        [SerializeField]
        private GameObject m_Root;

        private ValuableBase m_CurrentVlb;

        public void Refresh(int _value)
        {
            m_Root.ClearAllChild();

            ValuableBase vlb_prefab = m_VlbBk.GetVlb("CoinsDragable");
            m_CurrentVlb = instantiator.InstantiatePrefabForComponent<ValuableBase>(vlb_prefab);
            m_CurrentVlb.SetValue(_value);
            // Removing BoxCollider means physics raycasts no longer hit this copy.
            m_CurrentVlb.gameObject.DestroyAll<GoAvoidance>();
            m_CurrentVlb.gameObject.DestroyAll<Dragable>();
            m_CurrentVlb.gameObject.DestroyAll<BoxCollider>();

            // Parenting and then resetting position and scale puts the coin at the root's origin
            // at unit local size.
            m_CurrentVlb.transform.SetParent(m_Root.transform);
            m_CurrentVlb.transform.localPosition = Vector3.zero;
            m_CurrentVlb.transform.localScale = Vector3.one;

            // The copy and every descendant returned by GetChildsRecu go to the "XRay" layer, so
            // no part of the coin stays on its old layer.
            m_CurrentVlb.gameObject.layer = LayerMask.NameToLayer("XRay");
            m_CurrentVlb.gameObject.GetChildsRecu().ForEach(GO =>
            {
                GO.layer = LayerMask.NameToLayer("XRay");
            });

            new Packer() { m_FitScale = false }.Pack_LL(m_CurrentVlb.LChild);
        }
    }
}
