using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray
{
    /// <summary>
    /// The dots representation of an array. Only its anchor type is used: where a dimension label sits (no value is
    /// named by any caller).
    /// </summary>
    public class DotsArray : MonoBehaviour
    {
        public enum DotsArrayDimensionAnchor
        {
        }
    }
}
