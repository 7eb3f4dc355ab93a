using UnityEngine;

namespace VALROVIA.GeometryBoard
{
    /// <summary>
    /// A corner of an elastic, hooked on a peg of the board.
    /// </summary>
    public class GeometryBoardGeoPoint : MonoBehaviour
    {
        [SerializeField] private Animator animator;

        public void PointWave()
        {
            animator.SetTrigger("wave");
        }
    }
}
