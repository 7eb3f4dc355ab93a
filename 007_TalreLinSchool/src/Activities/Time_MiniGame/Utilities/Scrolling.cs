namespace TalreLin.School.Activities.Time_MiniGame.Utilities {
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// Scrolls the stage set sideways as the finger drags on this panel, within its bounds. Disabling nests: every
    /// PushDisabling needs a PopDisabling before the stage scrolls again.
    /// </summary>
    public class Scrolling : MonoBehaviour, IDragHandler {
        [SerializeField] private Transform stage;
        [SerializeField] private float minX = -20f;
        [SerializeField] private float maxX = 20f;
        [SerializeField] private float pixelsPerUnit = 50f;

        private int disablingStack;

        public void OnDrag(PointerEventData eventData) {
            if (disablingStack > 0) {
                return;
            }
            Vector3 position = stage.position;
            position.x = Mathf.Clamp(position.x + eventData.delta.x / pixelsPerUnit, minX, maxX);
            stage.position = position;
        }

        public void PushDisabling() {
            disablingStack++;
        }

        public void PopDisabling() {
            disablingStack = Mathf.Max(0, disablingStack - 1);
        }
    }
}
