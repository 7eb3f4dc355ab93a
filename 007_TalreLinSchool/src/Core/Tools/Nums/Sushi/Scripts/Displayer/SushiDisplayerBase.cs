using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer
{
    /// <summary>
    /// One representation of a sushi (multiplication, addition, dots, apples).
    /// </summary>
    public abstract class SushiDisplayerBase : MonoBehaviour
    {
        [SerializeField] private SushiDisplayerType displayerType;

        public SushiDisplayerType DisplayerType { get { return displayerType; } }
    }
}
