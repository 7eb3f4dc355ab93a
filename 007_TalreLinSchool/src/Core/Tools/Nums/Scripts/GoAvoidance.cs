using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Scripts
{
    /// <summary>
    /// Keeps a loose piece from lying on another: while its collider overlaps another avoiding
    /// piece's, and no finger holds it, it slides away from it a little each frame.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class GoAvoidance : MonoBehaviour
    {
        [SerializeField]
        private float m_Speed = 5f;

        private void Update()
        {
            if (transform.parent != null || Input.GetMouseButton(0))
            {
                return;
            }
            Bounds mine = GetComponent<BoxCollider>().bounds;
            foreach (GoAvoidance other in FindObjectsOfType<GoAvoidance>())
            {
                if (other == this || other.transform.parent != null || !other.GetComponent<BoxCollider>().bounds.Intersects(mine))
                {
                    continue;
                }
                Vector3 away = transform.position - other.transform.position;
                away.z = 0f;
                if (away == Vector3.zero)
                {
                    away = Vector3.right;
                }
                transform.position += away.normalized * m_Speed * Time.deltaTime;
            }
        }
    }
}
