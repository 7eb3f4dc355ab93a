/*
 * Keeps a row of thumbnail slots as children of this object, cloned from a hidden template, and
 * reports a clicked slot as its child index through BitmapDrawingToolSaveSlotSelected. The UI
 * keeps its own texture list in the same order, so those indexes pick the matching texture.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts.UI
{
    public class BitmapDrawingToolSlotSaverEvent : UnityEvent<int> { }

    public class BitmapDrawingToolSlotSaver : MonoBehaviour
    {
        [SerializeField] private BitmapDrawingToolSlot templateSaveSlot;
        public BitmapDrawingToolSlotSaverEvent BitmapDrawingToolSaveSlotSelected = new BitmapDrawingToolSlotSaverEvent();

        private void Awake()
        {
            // The template is detached and hidden, so it is not counted in the child list and
            // child indexes cover only real slots.
            templateSaveSlot.transform.SetParent(null);
            templateSaveSlot.gameObject.SetActive(false);
        }

        public void AddItem(Texture2D newDrawing, int maxSaveSlots)
        {
            // At the limit, the oldest slot (child 0) is destroyed to make room. A limit of zero
            // or less skips removal.
            if (transform.childCount == maxSaveSlots && maxSaveSlots > 0) Destroy(transform.GetChild(0).gameObject);

            BitmapDrawingToolSlot newSlot = Instantiate(templateSaveSlot);
            newSlot.SetTexture(newDrawing);
            newSlot.transform.SetParent(transform);
            // SetParent keeps world scale by default, which can change localScale under a scaled
            // canvas, so the scale is reset here.
            newSlot.transform.localScale = Vector3.one;
            newSlot.gameObject.SetActive(true);
            newSlot.Clicked.AddListener(OnSlotClicked);
        }

        private void OnSlotClicked(BitmapDrawingToolSlot clickedSlot)
        {
            // The index found is the slot's position counting from the oldest.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i) == clickedSlot.transform)
                {
                    BitmapDrawingToolSaveSlotSelected.Invoke(i);
                    return;
                }
            }
        }
    }
}
