/*
 * Forwards clicks on this object's required Button to the drag point's validate handler, and shows
 * or hides the whole button object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.NumberLine.Strategy
{
    /// <summary>
    /// The button that validates the drag point's current position.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class StrategyPointValidateButton : MonoBehaviour
    {
        [SerializeField] protected StrategyDragPoint dragPoint;

        protected virtual void Awake()
        {
            // Subscribed once here, so dragPoint must be assigned beforehand.
            GetComponent<Button>().onClick.AddListener(dragPoint.OnClickValidate);
        }

        public virtual void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
