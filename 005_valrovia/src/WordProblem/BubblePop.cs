/*
 * A short-lived UI bubble: Init reparents it, optionally recolors it and makes it a square of the
 * given size, then destroys it after 0.2 seconds.
 */
using UnityEngine;

namespace VALROVIA.WordProblem
{
    public class BubblePop : MonoBehaviour
    {
        public void Init(Transform parent, Color? color = null, float size = 0f)
        {
            transform.SetParent(parent, false);

            if (color != null)
                GetComponent<UnityEngine.UI.Image>().color = color.Value;
            if (size > 0f)
                this.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);

            Destroy(gameObject, 0.2f);
        }
    }
}
