using System;
using UnityEngine;

namespace TalreLin.School.Hub
{
    /// <summary>
    /// An item of the hub's progression line; its settings come from the product.
    /// </summary>
    public class ProgressionLineItem : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
        }
    }
}
