using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.MultWario.SuperPolice
{
    /// <summary>
    /// One multiple on the police number line: its number (kept when its text is blanked), and the position and scale it
    /// glides to at the speeds it is given.
    /// </summary>
    public class SuperPolice_NumberLineNum : MonoBehaviour
    {
        [SerializeField]
        Text numberText;

        [SerializeField]
        Animator animator;

        int number;

        Vector2 targetPosition;
        float moveSpeed;
        float targetScale = 1;
        float scaleSpeed;

        RectTransform Rect { get { return (RectTransform)transform; } }

        /// <summary>
        /// Null blanks the text but keeps the number, so the feedback still finds it.
        /// </summary>
        public void SetNumberTextNumber(int? num)
        {
            if (num != null)
                number = num.Value;
            numberText.text = num == null ? "" : num.Value.ToString();
        }

        public int GetNumber()
        {
            return number;
        }

        /// <summary>
        /// Places the number at once, where it then stays.
        /// </summary>
        public void InitPosition(Vector2 position)
        {
            Rect.anchoredPosition = position;
            targetPosition = position;
            moveSpeed = 0;
        }

        /// <summary>
        /// Glides to the position at speed units a second.
        /// </summary>
        public void SetNewPosition(float x, float y, float speed)
        {
            targetPosition = new Vector2(x, y);
            moveSpeed = speed;
        }

        /// <summary>
        /// Grows or shrinks to the scale at speed a second.
        /// </summary>
        public void SetNewScale(float scale, float speed)
        {
            targetScale = scale;
            scaleSpeed = speed;
        }

        public void PlayAnimation(string trigger)
        {
            animator.SetTrigger(trigger);
        }

        void Update()
        {
            if (moveSpeed > 0)
                Rect.anchoredPosition = Vector2.MoveTowards(Rect.anchoredPosition, targetPosition, moveSpeed * Time.deltaTime);
            if (scaleSpeed > 0)
            {
                float scale = Mathf.MoveTowards(transform.localScale.x, targetScale, scaleSpeed * Time.deltaTime);
                transform.localScale = new Vector3(scale, scale, 1);
            }
        }
    }
}
