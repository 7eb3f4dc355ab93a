using UnityEngine;

namespace VALROVIA.Dice
{
    /// <summary>
    /// One die on the table. A roll throws it up with a spin; the face it lands on is drawn when it is thrown, and it
    /// bounces on the table inside the walls until it rests with that face up.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class Dice : MonoBehaviour
    {
        /// <summary>
        /// The rotation that puts each face (1 to 6) on top; opposite faces add up to 7.
        /// </summary>
        private static readonly Vector3[] faceUp =
        {
            new Vector3(0, 0, 0), new Vector3(-90, 0, 0), new Vector3(0, 0, 90),
            new Vector3(0, 0, -90), new Vector3(90, 0, 0), new Vector3(180, 0, 0)
        };

        [SerializeField]
        private float throwSpeed = 12f;

        [SerializeField]
        private float spinSpeed = 720f;

        /// <summary>
        /// Share of the speed kept by a bounce on the table or a wall.
        /// </summary>
        [SerializeField]
        private float bounce = 0.4f;

        /// <summary>
        /// Shown while a tap removes the die.
        /// </summary>
        [SerializeField]
        private GameObject editMark;

        private Rigidbody body;
        private WallScaler walls;
        private Vector3 spinAxis;
        private float spin;
        private bool rolling;

        /// <summary>
        /// The face on top once the die rests.
        /// </summary>
        public int Face { get; private set; } = 1;

        private void Awake()
        {
            body = GetComponent<Rigidbody>();
            walls = FindObjectOfType<WallScaler>();
            editMark.SetActive(false);
        }

        /// <summary>
        /// Throws the die. A roll of all dice also frees a die that a lone roll froze.
        /// </summary>
        public void Roll(bool all)
        {
            if (all)
                Freeze(false);

            Face = Random.Range(1, faceUp.Length + 1);
            spinAxis = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            spin = spinSpeed;
            body.velocity = new Vector3(Random.Range(-0.3f, 0.3f), 1, Random.Range(-0.3f, 0.3f)) * throwSpeed;
            rolling = true;
        }

        /// <summary>
        /// A frozen die keeps its place (mid-air too) and cannot be knocked until it is freed.
        /// </summary>
        public void Freeze(bool freeze)
        {
            body.isKinematic = freeze;
        }

        public bool CheckRollFinished()
        {
            return !rolling;
        }

        public void SetDiceStatus(DiceStatus status)
        {
            editMark.SetActive(status == DiceStatus.Edit);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        private void FixedUpdate()
        {
            if (!rolling || body.isKinematic)
                return;

            float dt = Time.deltaTime;
            Vector3 velocity = body.velocity + Physics.gravity * dt;
            Vector3 position = transform.position + velocity * dt;
            float half = transform.localScale.y / 2f;

            if (walls != null)
            {
                Vector3 range = walls.spaceSize - transform.localScale / 2f;
                if (Mathf.Abs(position.x) > range.x)
                {
                    position.x = Mathf.Clamp(position.x, -range.x, range.x);
                    velocity.x = -velocity.x * bounce;
                }
                if (Mathf.Abs(position.z) > range.z)
                {
                    position.z = Mathf.Clamp(position.z, -range.z, range.z);
                    velocity.z = -velocity.z * bounce;
                }
            }

            transform.rotation = Quaternion.AngleAxis(spin * dt, spinAxis) * transform.rotation;

            if (position.y <= half && velocity.y < 0)
            {
                position.y = half;
                velocity = new Vector3(velocity.x * bounce, -velocity.y * bounce, velocity.z * bounce);
                spin *= bounce;

                // Too slow to leave the table again: the die settles on the face drawn for this roll.
                if (velocity.y < 2f)
                {
                    velocity = Vector3.zero;
                    transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0) * Quaternion.Euler(faceUp[Face - 1]);
                    rolling = false;
                }
            }

            body.velocity = velocity;
            transform.position = position;
        }
    }
}
