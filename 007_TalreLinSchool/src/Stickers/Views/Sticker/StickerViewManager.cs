using System.Collections.Generic;
using TalreLin.School.Stickers.Views.Desktop;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Stickers.Views.Sticker
{
    /// <summary>
    /// Shows a StickerView for each owned sticker instance on the desktop pages; Stickers are the stickers shown.
    /// </summary>
    public class StickerViewManager : MonoBehaviour
    {
        [Inject] private StickerInstanceManager stickerInstanceManager = null;

        [SerializeField] private MultiDesktop multiDesktop;
        [SerializeField] private StickerView stickerViewPrefab;

        private readonly Dictionary<StickerInstance, StickerView> views = new Dictionary<StickerInstance, StickerView>();

        public MultiDesktop MultiDesktop => multiDesktop;
        public IEnumerable<global::TalreLin.School.Stickers.Sticker> Stickers => stickerInstanceManager.Stickers;

        void Start()
        {
            foreach (StickerInstance instance in stickerInstanceManager.StickerInstances)
            {
                CreateStickerView(instance);
            }
        }

        public StickerView CreateStickerView(StickerInstance instance)
        {
            if (views.TryGetValue(instance, out StickerView existing)) return existing;
            StickerView view = Instantiate(stickerViewPrefab);
            view.name = instance.StickerName;
            view.gameObject.SetActive(true);
            multiDesktop.GetCurrentDesktop().Add(view.Element, false, true);
            views[instance] = view;
            return view;
        }
    }
}
