using UnityEngine;

namespace TalreLin.School.NumberRecognitionBox
{
    /// <summary>
    /// Moves a counter, each frame, towards the local position its value gives.
    /// </summary>
    public abstract class NumsAnimator : MonoBehaviour
    {
        [SerializeField] private float speed = 10f;

        protected virtual Vector3 PosFromValue()
        {
            return Vector3.zero;
        }

        protected virtual int GetIntValue()
        {
            return 0;
        }

        private void Update()
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, PosFromValue(), Mathf.Clamp01(speed * Time.deltaTime));
        }
    }
}
