using System;
using System.Collections;
using System.Collections.Generic;
using TalreLin.School.Stickers.Packs;
using TalreLin.School.Stickers.Views.Sticker;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Stickers.Views.StickerPack
{
    /// <summary>
    /// Opens the newly earned packs one after the other: the pack arrives in the viewer (glimpsed), the player slices it
    /// open, its stickers become owned instances shown on the desktop and the pack is recollected; both states are saved.
    /// </summary>
    public class StickerPackViewSystem : MonoBehaviour
    {
        [Inject] private StickerPackManager stickerPackManager = null;
        [Inject] private StickerInstanceManager stickerInstanceManager = null;

        [SerializeField] private StickerPackViewer stickerPackViewer;
        [SerializeField] private StickerPackView stickerPackViewPrefab;
        [SerializeField] private StickerViewManager stickerViewManager;

        private readonly Queue<Packs.StickerPack> recollectionQueue = new Queue<Packs.StickerPack>();

        public void PushPacks(IEnumerable<Packs.StickerPack> packs)
        {
            foreach (Packs.StickerPack pack in packs)
            {
                recollectionQueue.Enqueue(pack);
            }
        }

        public int GetRecollectionQueueCount()
        {
            return recollectionQueue.Count;
        }

        public void LaunchStickerPacks(Action onFinished)
        {
            StartCoroutine(LaunchStickerPacksRoutine(onFinished));
        }

        private IEnumerator LaunchStickerPacksRoutine(Action onFinished)
        {
            stickerPackViewer.SetVisible(true, true);
            while (recollectionQueue.Count > 0)
            {
                Packs.StickerPack pack = recollectionQueue.Peek();
                StickerPackView view = Instantiate(stickerPackViewPrefab);
                view.name = pack.name;
                view.gameObject.SetActive(true);
                pack.SetGlimpsed(true);
                // The arrival ends on its animation's event; slicing the pack ends it too.
                StartCoroutine(stickerPackViewer.Launch(view));
                yield return new WaitUntil(() => view.Sliceable.IsSliced);
                view.FinishArrival();

                foreach (Stickers.Sticker sticker in pack.StickersPopulated)
                {
                    stickerViewManager.CreateStickerView(stickerInstanceManager.CreateStickerInstance(sticker));
                }
                pack.SetRecollected(true);
                stickerInstanceManager.SaveState();
                stickerPackManager.SaveState();
                recollectionQueue.Dequeue();
                Destroy(view.gameObject);
            }
            stickerPackViewer.SetVisible(false, true);
            onFinished?.Invoke();
        }
    }
}
