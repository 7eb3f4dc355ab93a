using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Scripts
{
    /// <summary>
    /// A noom: a number piece that the slicer cuts and the eater swallows.
    /// </summary>
    public class Nums : MonoBehaviour
    {
    }
}
