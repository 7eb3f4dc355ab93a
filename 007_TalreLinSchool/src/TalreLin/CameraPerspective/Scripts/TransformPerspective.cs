using UnityEngine;

namespace TalreLin.CameraPerspective.Scripts
{
    /// <summary>
    /// An object's place in the faked perspective: its position and the lens shift that slants it.
    /// </summary>
    public class TransformPerspective : MonoBehaviour
    {
        [SerializeField]
        private Vector2 lensShift;

        public Vector2 LensShift => lensShift;

        public Vector3 Position => transform.position;
    }
}
