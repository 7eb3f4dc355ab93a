using System;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.Customizable;
using UnityEngine;

namespace TalreLin.School.Hub.ScreenCreation
{
    /// <summary>
    /// Base of the hub's screen builders: activity cards (a full card opens its activity, leaving the screen) through
    /// the screen's view instantiator.
    /// </summary>
    public abstract class ScreenBuilderBase
    {
        protected readonly ActivityViewManager activityViewManager;
        protected readonly HubPresset presets;
        protected readonly StatusInfo.FromPath screenType;
        protected readonly Action OnExit;

        public IViewInstantiator ViewInstantiator { get; }

        protected ScreenBuilderBase(ActivityViewManager activityViewManager, IViewInstantiator viewInstantiator, HubPresset presets,
            StatusInfo.FromPath screenType, Action OnExit)
        {
            this.activityViewManager = activityViewManager;
            ViewInstantiator = viewInstantiator;
            this.presets = presets;
            this.screenType = screenType;
            this.OnExit = OnExit;
        }

        /// <summary>
        /// A full card of the activity, named after it; a click leaves the screen and opens the activity from this
        /// screen's path.
        /// </summary>
        protected RectTransform InstantiateActivityCard(RectTransform container, IActivityInfo activityInfo, IViewInstantiator viewInstantiator,
            Action<CardConfigurator> AddMoreConfiguration)
        {
            var card = viewInstantiator.AddCard(container, activityViewManager.ActivityCardPrefab,
                HubLocalizationUtility.GetDefaultActivity(activityInfo.Name), activityInfo.ConfigurationName, string.Empty, null,
                activityViewManager.GetStars(activityInfo),
                () =>
                {
                    OnExit?.Invoke();
                    activityViewManager.LaunchActivity(activityInfo, screenType);
                },
                AddMoreConfiguration);
            card.name = activityInfo.Name;
            return card;
        }

        /// <summary>
        /// A small card of the activity, with its stars when asked; it opens nothing itself.
        /// </summary>
        protected RectTransform InstantiateSmallActivityCard(RectTransform container, IActivityInfo activityInfo, IViewInstantiator viewInstantiator,
            bool showStars = false, Action<CardConfigurator> AddMoreConfiguration = null)
        {
            var card = viewInstantiator.AddCard(container, activityViewManager.SmallActivityCardPrefab,
                HubLocalizationUtility.GetDefaultActivity(activityInfo.Name), string.Empty, string.Empty, null,
                showStars ? activityViewManager.GetStars(activityInfo) : -1, null, AddMoreConfiguration);
            card.name = activityInfo.Name;
            return card;
        }
    }
}
