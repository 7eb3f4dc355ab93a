/*
 * Shows a toggleable menu with one child object per achievement under container, plus a count of
 * how many are accomplished. Awake destroys any children already placed under container and hooks
 * up the toggle button. AddAchievement instantiates the configured prefab through the injector and
 * names it, so RemoveAchievement can find it by that name. Update polls the child count and
 * refreshes the counter whenever the count changes.
 */
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;
using Zenject;

namespace VALROVIA.Achievements
{
    public class AchievementMenuView : View
    {

        [Inject]
        private DiContainer injector;

        #region Properties

        // Properties being in inspector
        [SerializeField]
        [InjectOptional]
        private AchievementViewSettings settings;

        #endregion

        #region Dependencies

        // Dependencies neccessary for view to work
        [Header("Dependencies")]
        [SerializeField]
        private Transform container;

        [SerializeField]
        private Button toggle;

        [SerializeField]
        private Text toggleText;

        [SerializeField]
        private Image star;
        [SerializeField]
        private Image starComplete;

        #endregion

        public void Awake()
        {
            InitializeAchievementViews();
            InitializeAchievementMenuToggle();
        }

        public override void Start()
        {
            base.Start();
            RefreshCounter();
        }

        /// <summary>
        /// Last child count seen by Update. It starts at zero, so the first Update after children
        /// appear refreshes the counter.
        /// </summary>
        private int childCount;
        public void Update()
        {
            // Destroy only takes effect at the end of the frame, so a removed child is still
            // counted until a later Update sees the smaller count.
            if (childCount != container.childCount)
            {
                RefreshCounter();
                childCount = container.childCount;
            }
        }

        private void InitializeAchievementMenuToggle()
        {
            toggle.onClick.AddListener(OnLaunch);
        }
        
        void OnLaunch()
        {
            SetVisible(visible ? false : true);
        }

        private void InitializeAchievementViews()
        {
            RemoveAll();
        }

        private void RemoveAll()
        {
            foreach (Transform child in container)
            {
                Destroy(child.gameObject);
            }
        }

        public void RefreshCounter()
        {
            var c = 0;
            foreach (Transform child in container)
            {
                // Every child must carry an IAchievementView. With 3 children and 2 accomplished,
                // the text reads 2/3 and the plain star shows; 3/3 shows the complete star, and so
                // does 0/0 when there are no children.
                c += child.GetComponent<IAchievementView>().Accomplished ? 1 : 0;
            }
            toggleText.text = c.ToString() + "/" + container.childCount.ToString();

            star.gameObject.SetActive(c < container.childCount);
            starComplete.gameObject.SetActive(c == container.childCount);
        }

        public IAchievementView AddAchievement(string name, bool accomplished, AchievementThumbnailType thumbnailType, string text = "", Sprite image = null, AudioClip audio = null)
        {
            var view = injector.InstantiatePrefabForComponent<AchievementView>(settings.AchievementViewPrefab, container);
            view.Accomplished = accomplished;
            view.Label = text;
            view.Image = image;
            // The object name is the key that RemoveAchievement looks up through container.Find.
            view.name = name;
            view.ThumbnailType = thumbnailType;
            return view;
        }

        public bool RemoveAchievement(string name)
        {
            var c = container.Find(name);
            if (c && c.gameObject)
            {
                Destroy(c.gameObject);
                return true;
            }
            return false;
        }

    }

}
