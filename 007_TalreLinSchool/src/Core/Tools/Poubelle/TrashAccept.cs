using UnityEngine;

namespace TalreLin.School.Core.Tools.Poubelle
{
    /// <summary>
    /// Marks a dragged object (its GameObject carries the Touchable) that the trash accepts.
    /// </summary>
    public class TrashAccept : MonoBehaviour
    {
    }
}
