/*
 * Drives the sticker zone scene. Start restores the last viewed desktop, queues the sticker packs
 * due for the player's completed-activity count, plays them if any are queued, and then makes the
 * worm the navigation bar's item selector. Escape loads the hub progression scene. OnDisable
 * stores the current desktop index in the status and saves it, so the next Start can restore it.
 */
namespace TalreLin.School.Stickers.Views
{
    using Core.Progression;
    using Packs;
    using Sticker;
    using StickerPack;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using TalreLin.Zenject.SceneContextHierarchy;
    using global::Zenject;

    public class StickerZoneLauncher : MonoBehaviour
    {
        [Header("Dependencies")]
        [Inject]
        private StickerPackManager stickerPackManager = null;

        [Inject]
        private StatusManager statusManager = null;

        [Inject]
        private TalreLin.Zenject.SceneContextHierarchy.ISceneContextLoader sceneManager = null;

        [SerializeField]
        private StickerWormManager stickerWormManager = null;

        [SerializeField]
        private StickerPackViewSystem stickerPackViewSystem = null;

        [SerializeField]
        private StickerViewManager stickerViewManager = null;

        [Header("Parameters")]
        [SerializeField]
        private int debugNbStarsAtLaunch;

        public void Start()
        {
            // A stored value of -1 means no desktop was saved, and the default desktop is kept.
            if (statusManager.Status.stickerZoneCurrentDesktop != -1)
            {
                stickerViewManager.MultiDesktop.GoToDesktop(statusManager.Status.stickerZoneCurrentDesktop, false);
            }

            var nbStars = statusManager.Status.ActivityCompleteCount;

            // The packs to recollect depend on both the completed-activity count and the stickers
            // currently shown in the view.
            stickerPackViewSystem.PushPacks(stickerPackManager.ObtainStickerPacksToRecollect(nbStars, stickerViewManager.Stickers));

            if (stickerPackViewSystem.GetRecollectionQueueCount() > 0)
            {
                // The worm setup is passed as a callback so it runs only after the queued packs
                // have played; with an empty queue it runs right away.
                stickerPackViewSystem.LaunchStickerPacks(InitializeWormAsNavigationBarSelector);
            }
            else
            {
                InitializeWormAsNavigationBarSelector();
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                sceneManager.LoadSceneAsync("ScHubProgression", LoadSceneMode.Single, LoadSceneRelationship.Sibling, null, null);
            }
        }

        private void InitializeWormAsNavigationBarSelector()
        {
            // The worm stops following the navigation bar's selector target before it becomes the
            // selector itself.
            stickerWormManager.StopFollowing(stickerViewManager.MultiDesktop.NavigationBar.GetSelectorTarget());
            stickerViewManager.MultiDesktop.NavigationBar.SetNavigationBarItemSelector(stickerWormManager.Worm);
        }

        private void OnDisable()
        {
            // The desktop index saved here is the value Start reads back on the next launch.
            statusManager.Status.stickerZoneCurrentDesktop = stickerViewManager.MultiDesktop.GetCurrentDesktopIndex();
            statusManager.SaveStatus();
        }
    }
}
