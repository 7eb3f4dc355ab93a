using UnityEngine;

namespace TalreLin.School.Core.Valuables.Scripts
{
    /// <summary>
    /// The product's bank of valuable prefabs, bound once per product: each is the resource
    /// "Valuables/KEY" (e.g. "CoinsDragable").
    /// </summary>
    public class ValueableBk
    {
        public GameObject GetElement(string _key)
        {
            return Resources.Load<GameObject>("Valuables/" + _key);
        }

        public ValuableBase GetVlb(string _key)
        {
            return GetElement(_key).GetComponent<ValuableBase>();
        }
    }
}
