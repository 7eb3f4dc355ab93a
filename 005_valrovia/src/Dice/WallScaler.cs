using UnityEngine;

namespace VALROVIA.Dice
{
    /// <summary>
    /// Sets the four walls around the table at the half-extent of the play space, so dice spawn and roll inside it.
    /// </summary>
    public class WallScaler : MonoBehaviour
    {
        /// <summary>
        /// The half-extent of the space inside the walls (x and z on the table, y the walls' height).
        /// </summary>
        public Vector3 spaceSize = new Vector3(5, 2, 5);

        [SerializeField]
        private Transform leftWall;

        [SerializeField]
        private Transform rightWall;

        [SerializeField]
        private Transform backWall;

        [SerializeField]
        private Transform frontWall;

        private void Awake()
        {
            leftWall.localPosition = new Vector3(-spaceSize.x, spaceSize.y, 0);
            rightWall.localPosition = new Vector3(spaceSize.x, spaceSize.y, 0);
            backWall.localPosition = new Vector3(0, spaceSize.y, spaceSize.z);
            frontWall.localPosition = new Vector3(0, spaceSize.y, -spaceSize.z);
            leftWall.localScale = rightWall.localScale = new Vector3(1, spaceSize.y * 2, spaceSize.z * 2);
            backWall.localScale = frontWall.localScale = new Vector3(spaceSize.x * 2, spaceSize.y * 2, 1);
        }
    }
}
