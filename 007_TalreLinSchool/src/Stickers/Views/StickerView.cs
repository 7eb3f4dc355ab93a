/*
 * Drives a UI sticker by listening for taps on its Element. On each tap while interactable, it can
 * bring the element above its siblings, mirror the image horizontally and raise onFlip. Flip state
 * lives on an optional UIFlippable on the image, so flipping does nothing without one. Switching
 * interactivity off saves and disables the element's Movable, and switching it back on restores
 * that saved state.
 */
using TalreLin.School.Stickers.Views.Desktop;
using Zenject;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace TalreLin.School.Stickers.Views
{
    namespace Sticker
    {
        public class StickerView : MonoBehaviour
        {
            [Header("Dependencies")]
            [SerializeField] protected Element element;
            [SerializeField] protected Image image;
            
            [Header("Parameters")]
            [SerializeField] protected bool setOnTopWhenTap = false;
            [SerializeField] private bool flipWhenTap = false;
            [SerializeField] protected bool interactable = true;
            /// <summary>
            /// Holds Movable's enabled state as captured when interactivity was last switched off,
            /// and is read back when it is switched on again.
            /// </summary>
            protected bool moveEnabled = false;
            
            // Events
            public delegate void StickerViewEvent(StickerView sticker);
            public event StickerViewEvent onFlip;
            

            // Properties 
            public Element Element { get { return element; } }
            public bool FlipWhenTap { get { return flipWhenTap; } set { flipWhenTap = value; } }
            
            // Initialization
            public virtual void Start()
            {
                element.onTap += OnTap;
                // Applies the serialized flag, so a sticker placed as non-interactable has its
                // Movable disabled from the start; with true nothing changes.
                SetInteractable(interactable);
            }
            
            // Event Handling
            protected virtual void OnTap(Element e)
            {
                if (interactable)
                {
                    if (setOnTopWhenTap)
                    {
                        // The last sibling is drawn after the others, so the tapped element
                        // appears on top.
                        e.transform.SetAsLastSibling();
                    }

                    if (flipWhenTap)
                    {
                        ToggleHorizontalFlip();
                        onFlip?.Invoke(this);
                    }
                }
            }
            
            // Image Functions
            public void SetImage(Sprite sprite)
            {
                image.sprite = sprite;
                // Resizes the RectTransform to the sprite's pixel size, so a later scale factor of
                // 0.5 shows the sprite at half its pixel size.
                image.SetNativeSize();
            }

            public virtual void SetImageScaleFactor(float scaleFactor)
            {
                image.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
            }
            
            public void SetHorizontalFlip(bool flip)
            {
                UIFlippable flippable = image.GetComponent<UIFlippable>();

                if (flippable)
                {
                    flippable.horizontal = flip;
                    // Marking the vertices dirty forces the mesh to rebuild, so the mirroring
                    // shows at once.
                    flippable.GetComponent<Graphic>()?.SetVerticesDirty();
                }
            }
            
            public bool GetHorizontalFlip()
            {
                UIFlippable flippable = image.GetComponent<UIFlippable>();

                // Reports false when the image has no UIFlippable.
                return flippable && flippable.horizontal;
            }
            
            public void ToggleHorizontalFlip()
            {
                UIFlippable flippable = image.GetComponent<UIFlippable>();

                if (flippable)
                {
                    flippable.horizontal = !flippable.horizontal;
                    flippable.GetComponent<Graphic>()?.SetVerticesDirty();
                }
            }
            
            // Interactable Functions
            public void SetInteractable(bool interactable)
            {
                // If not interactable, set to move to false
                if (!interactable && (this.interactable || element.Movable.enabled))
                {
                    // Saves only on the switch away from interactable, or when Movable was
                    // re-enabled in the meantime, so a repeated disable call does not overwrite
                    // the saved state with false.
                    moveEnabled = element.Movable.enabled;
                    element.Movable.enabled = false;
                }

                // Only a false-to-true change restores Movable; calling with true while already
                // interactable leaves it untouched.
                if(!this.interactable & interactable)
                {
                    // Restores the state saved when interactivity was switched off.
                    element.Movable.enabled = moveEnabled;
                }

                this.interactable = interactable;
            }
            
            // Interactable Functions
            public bool GetInteractable()
            {
                return interactable;
            }
        }
    }
}
