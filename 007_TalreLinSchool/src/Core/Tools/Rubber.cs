using UnityEngine;

namespace TalreLin.School.Core.Tools
{
    /// <summary>
    /// The eraser tool of an activity, switched on and off from the control panel's "Rubber" item.
    /// </summary>
    public class Rubber : MonoBehaviour
    {
        public bool IsActive
        {
            set => gameObject.SetActive(value);
        }
    }
}
