using System;
using UnityEngine;

namespace TalreLin.School.Activities.NoomModel2_Sandbox
{
    /// <summary>
    /// The second modelisation sandbox; its settings come from the product.
    /// </summary>
    public class ModelisationSbx2 : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
        }
    }
}
