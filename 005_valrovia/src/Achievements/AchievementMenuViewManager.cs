/*
 * Keeps the achievement menu in step with the achievement manager by mapping each achievement to
 * exactly one view, in both directions. Initialize creates views for the achievements already
 * registered and then subscribes to the manager's events, which add, remove or refresh views;
 * Dispose removes the views and unsubscribes. Clicking a view evaluates its achievement and may
 * accomplish it. Audio requests are forwarded through onAudioThumbnailRequest, and a zoom request
 * fills the shared viewer and remembers which view it shows. Conditioners run last whenever a view
 * is created or refreshed, so they can adjust it.
 */
using System;
using System.Collections.Generic;
using valrovia.ViewSystem;
using Zenject;

namespace VALROVIA.Achievements
{
    
    public class AchievementMenuViewManager : IInitializable, IDisposable
    {

        public Action<IAchievement> onAchievementRequest;
        public Action<IAchievement> onAudioThumbnailRequest;

        /// <summary>
        /// The two maps are inverses of each other. Every add and remove updates both, so lookups
        /// from either side agree.
        /// </summary>
        private Dictionary<IAchievement, IAchievementView> achievementViewMap = new Dictionary<IAchievement, IAchievementView>();
        private Dictionary<IAchievementView, IAchievement> viewAchievementMap = new Dictionary<IAchievementView, IAchievement>();

        [Inject]
        private List<IAchievementViewConditioner> conditioners;

        [Inject]
        private AchievementViewSettings settings;
        [Inject]
        private IAchievementManager achievementManager;
        [Inject]
        private AchievementMenuView achievementMenuView;
        [Inject]
        private AchievementViewer achievementViewer;

        public AchievementMenuView AchievementMenuView
        {
            get
            {
                return achievementMenuView;
            }
        }

        public AchievementViewer AchievementViewer
        {
            get
            {
                return achievementViewer;
            }
        }

        public void Initialize()
        {
            // Views for existing achievements are created before subscribing. An achievement added
            // later arrives only through OnAchievementAdded, so no view is created twice, which
            // would throw.
            foreach (var achievement in achievementManager.Achievements)
            {
                AddAchievementView(achievement);
            }
            achievementManager.onAchievementAdded += OnAchievementAdded;
            achievementManager.onAchievementRemoved += OnAchievementRemoved;
            achievementManager.onAchievementAccomplished += OnAchievementAccomplished;
            achievementManager.onAchievementRefreshed += OnAchievementRefreshed;
        }

        public void Dispose()
        {
            foreach (var achievement in achievementManager.Achievements)
            {
                RemoveAchievementView(achievement);
            }
            achievementManager.onAchievementAdded -= OnAchievementAdded;
            achievementManager.onAchievementRemoved -= OnAchievementRemoved;
            achievementManager.onAchievementAccomplished -= OnAchievementAccomplished;
            achievementManager.onAchievementRefreshed -= OnAchievementRefreshed;
        }

        private void OnAchievementRemoved(IAchievement a)
        {
            RemoveAchievementView(a);
        }

        private void OnAchievementAdded(IAchievement a)
        {
            AddAchievementView(a);
        }

        private void OnAchievementAccomplished(IAchievement a)
        {
            RefreshAchievementView(a);
        }

        private void OnAchievementRefreshed(IAchievement a)
        {
            RefreshAchievementView(a);
        }

        private void RefreshAchievementView(IAchievement a)
        {
            // Throws KeyNotFoundException if no view was created for this achievement.
            var view = GetAchievementView(a);
            view.Label = a.Description;
            view.Image = a.Image;
            view.ThumbnailType = a.ThumbnailType;
            view.Accomplished = a.Accomplished;
            foreach (var conditioner in conditioners)
            {
                conditioner.Condition(a, view);
            }

            achievementMenuView.RefreshCounter();
        }

        private void OnEvaluationRequest(IAchievementView view)
        {
            var achievement = GetAchievement(view);
            // Evaluation runs only while the achievement is not yet accomplished. A success goes
            // through the manager's Achieve, whose event brings the view back through
            // RefreshAchievementView. The request callback fires in every case.
            if (!achievement.Accomplished)
                if (achievement.Evaluate())
                    achievementManager.Achieve(achievement);

            if (onAchievementRequest != null)
                onAchievementRequest(achievement);
        }

        private void OnAudioThumbnailRequest(IAchievementView view)
        {
            if (onAudioThumbnailRequest != null)
                onAudioThumbnailRequest(viewAchievementMap[view]);
        }

        /// <summary>
        /// The view currently shown in the viewer. It becomes null once the viewer is hidden, and
        /// audio requests from the viewer then do nothing.
        /// </summary>
        private IAchievementView zoomed;
        private void OnZoomRequested(IAchievementView view)
        {
            achievementViewer.SetVisible(true);

            var a = GetAchievement(view);
            achievementViewer.Image = a.Image;
            achievementViewer.Text = a.Description;
            achievementViewer.ThumbnailType = a.ThumbnailType;

            achievementViewer.OnVisibleChange += OnViewerVisibleChange;
            achievementViewer.OnAudioThumbnailRequest += OnViewerAudioThumbnailRequest;

            zoomed = view;
        }

        private void OnViewerAudioThumbnailRequest()
        {
            if (zoomed != null)
            {
                if (onAudioThumbnailRequest != null)
                    onAudioThumbnailRequest(viewAchievementMap[zoomed]);
            }
        }

        private void OnViewerVisibleChange(IView viewer)
        {
            // Hiding the viewer detaches the audio handler that OnZoomRequested added, and each
            // later zoom adds it again.
            if (!viewer.Visible)
            {
                achievementViewer.OnAudioThumbnailRequest -= OnViewerAudioThumbnailRequest;
                zoomed = null;
            }
        }

        public IAchievementView AddAchievementView(IAchievement a)
        {
            if (ContainsAchievementView(a))
                throw new ArgumentException("The achievement " + a.Guid + " is already added");
            
            // The achievement's Guid becomes the child object's name, which RemoveAchievement
            // later looks up.
            var view = achievementMenuView.AddAchievement(a.Guid, a.Accomplished, a.ThumbnailType, a.Description, a.Image, a.Audio);

            viewAchievementMap[view] = a;
            achievementViewMap[a] = view;

            view.OnEvaluationRequest += OnEvaluationRequest;
            view.OnAudioThumbnailRequest += OnAudioThumbnailRequest;
            view.OnZoomRequest += OnZoomRequested;

            foreach (var conditioner in conditioners)
            {
                conditioner.Condition(a, view);
            }
            
            return view;
        }

        public bool ContainsAchievementView(IAchievement a)
        {
            return achievementViewMap.ContainsKey(a);
        }

        public void RemoveAchievementView(IAchievement a)
        {
            if (!ContainsAchievementView(a))
                throw new ArgumentException("The achievement " + a.Guid + " is not contained");
            
            // Unity's overloaded bool skips this cleanup when the menu object has been destroyed.
            // In that case both map entries and the view's handlers are left in place.
            if (achievementMenuView && achievementMenuView.gameObject)
            {
                var av = achievementViewMap[a];

                viewAchievementMap.Remove(av);
                achievementViewMap.Remove(a);

                av.OnEvaluationRequest -= OnEvaluationRequest;
                av.OnAudioThumbnailRequest -= OnAudioThumbnailRequest;
                av.OnZoomRequest -= OnZoomRequested;

                achievementMenuView.RemoveAchievement(a.Guid);
            }
        }

        /// <summary>
        /// Both getters throw KeyNotFoundException for an unmapped key rather than returning null.
        /// </summary>
        protected IAchievementView GetAchievementView(IAchievement a)
        {
            return achievementViewMap[a];
        }

        protected IAchievement GetAchievement(IAchievementView view)
        {
            return viewAchievementMap[view];
        }

    }

}
