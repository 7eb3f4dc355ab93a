/*
 * A save-slot button that shows a thumbnail texture and raises Clicked with itself as the
 * argument. The click listener is added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts.UI
{
    public class BitmapDrawingToolSlotEvent : UnityEvent<BitmapDrawingToolSlot> { }

    public class BitmapDrawingToolSlot : MonoBehaviour
    {
        [SerializeField] private RawImage image;
        [SerializeField] private Button button;
        public BitmapDrawingToolSlotEvent Clicked = new BitmapDrawingToolSlotEvent();

        private void Awake()
        {
            button.onClick.AddListener(OnButtonClicked);
        }

        public void SetTexture(Texture2D newDrawing)
        {
            image.texture = newDrawing;
        }

        private void OnButtonClicked()
        {
            // Passing the slot itself lets the saver find the slot's position among its siblings.
            Clicked.Invoke(this);
        }

        private void OnDestroy()
        {
            button.onClick.RemoveListener(OnButtonClicked);
        }
    }
}
