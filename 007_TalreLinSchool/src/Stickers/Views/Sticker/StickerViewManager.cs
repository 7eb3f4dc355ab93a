/*
 * Keeps every owned sticker instance paired with one StickerView on its saved desktop page. Start
 * subscribes to the MultiDesktop's add and move-end events, then builds a view for each existing
 * instance. CreateStickerView fills two maps: views, keyed by instance, and instances, keyed by
 * the view's Element. OnElementPlaced uses the instances map to find which instance a dropped
 * element belongs to, then writes the page and position back into its placement and saves.
 */
using System.Collections.Generic;
using TalreLin.School.Stickers.Views.Desktop;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Stickers.Views.Sticker
{
    /// <summary>
    /// Shows a StickerView for each owned sticker instance on its desktop page, where it was last put (a new one on the
    /// current page); a sticker moved or put on another page is saved there. Stickers are the stickers shown.
    /// </summary>
    public class StickerViewManager : MonoBehaviour
    {
        [Inject] private StickerInstanceManager stickerInstanceManager = null;

        [SerializeField] private MultiDesktop multiDesktop;
        [SerializeField] private StickerView stickerViewPrefab;

        private readonly Dictionary<StickerInstance, StickerView> views = new Dictionary<StickerInstance, StickerView>();
        private readonly Dictionary<Element, StickerInstance> instances = new Dictionary<Element, StickerInstance>();

        public MultiDesktop MultiDesktop => multiDesktop;
        public IEnumerable<global::TalreLin.School.Stickers.Sticker> Stickers => stickerInstanceManager.Stickers;

        void Start()
        {
            multiDesktop.onElementAdded += OnElementPlaced;
            // The position passed with the event is dropped, so the position saved is the
            // element's own local position read after the move.
            multiDesktop.onElementMoveEnd += (container, element, position) => OnElementPlaced(container, element);
            foreach (StickerInstance instance in stickerInstanceManager.StickerInstances)
            {
                CreateStickerView(instance);
            }
        }

        public StickerView CreateStickerView(StickerInstance instance)
        {
            // Asking twice for the same instance returns the first view, so an instance never gets
            // two views.
            if (views.TryGetValue(instance, out StickerView existing)) return existing;
            var placement = instance.GetComponent<StickerDesktopPlacement>();
            if (placement == null)
            {
                // The position stays at Vector2.zero, so a new sticker starts at the page's local
                // origin.
                placement = new StickerDesktopPlacement { desktop = multiDesktop.GetCurrentDesktopIndex() };
                instance.AddComponent(placement);
            }
            StickerView view = Instantiate(stickerViewPrefab);
            view.name = instance.StickerName;
            view.gameObject.SetActive(true);
            views[instance] = view;
            multiDesktop.GetDesktop(placement.desktop).Add(view.Element, false, false);
            view.transform.localPosition = placement.position;
            // This mapping is added only after Add. If Add raises onElementAdded, the handler
            // finds no instance and returns, so the stored placement is not overwritten before the
            // saved position is applied.
            instances[view.Element] = instance;
            return view;
        }

        private void OnElementPlaced(Container container, Element element)
        {
            // Elements without an instance in this map are ignored.
            if (!instances.TryGetValue(element, out StickerInstance instance)) return;
            var placement = instance.GetComponent<StickerDesktopPlacement>();
            // The page is read as the container's sibling index. It only matches GetDesktop's
            // index while the pages are siblings in page order.
            placement.desktop = container.transform.GetSiblingIndex();
            placement.position = element.transform.localPosition;
            stickerInstanceManager.SaveState();
        }
    }
}
