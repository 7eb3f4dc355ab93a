using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    /// <summary>
    /// The handle a sushi is tapped and dragged by; it stands for the sushi it belongs to.
    /// </summary>
    public class DraggableSushi : Dragable
    {
        public override GameObject GetRoot()
        {
            return GetComponentInParent<Sushi>().gameObject;
        }
    }
}
