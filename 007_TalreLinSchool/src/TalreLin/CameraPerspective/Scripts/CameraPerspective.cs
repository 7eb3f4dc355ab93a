using UnityEngine;

namespace TalreLin.CameraPerspective.Scripts
{
    /// <summary>
    /// The camera whose position the cube tools read to place their confirm buttons over a group.
    /// </summary>
    public class CameraPerspective : MonoBehaviour
    {
    }
}
