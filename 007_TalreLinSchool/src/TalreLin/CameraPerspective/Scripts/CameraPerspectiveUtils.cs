using UnityEngine;

namespace TalreLin.CameraPerspective.Scripts
{
    public static class CameraPerspectiveUtils
    {
        /// <summary>
        /// Moves a position by dz along z, following the slope the lens shift gives.
        /// </summary>
        public static Vector3 TranslateZ(Vector2 lensShift, Vector3 position, float dz)
        {
            return new Vector3(position.x + lensShift.x * dz, position.y + lensShift.y * dz, position.z + dz);
        }
    }
}
