/*
 * Sets fonts on the achievement menu once, at initialization. The viewer's text gets the default
 * font from the adapter settings, and the menu's toggle label gets the localized number font.
 */
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Achievements;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Core.Achievements.Adapter
{
    public class AchievementMenuViewLocalizer : IInitializable
    {
        [Inject]
        private LocaleManager localeManager;
        [Inject]
        private AchievementAdapterSettings settings;
        [Inject]
        private AchievementMenuViewManager viewManager;
        [Inject]
        private LocalizationManager localizationManager;

        public void Initialize()
        {
            ApplyDefaultFont(viewManager);
            ApplyNumberFont(viewManager);
        }

        private void ApplyDefaultFont(AchievementMenuViewManager viewManager)
        {
            // Only the first Text component found under the viewer is changed.
            var text = viewManager.AchievementViewer.GetComponentInChildren<Text>();

            if (text != null)
            {
                text.font = settings.defaultFont;
            }
        }

        private void ApplyNumberFont(AchievementMenuViewManager viewManager)
        {
            // Relies on the menu view having a direct child named Toggle. The font comes from the
            // localization table under the key NumberFont, and the style is forced to Normal.
            var text = viewManager.AchievementMenuView.transform.Find("Toggle").GetComponentInChildren<Text>();

            if (text != null)
            {
                var font = localizationManager.Get<Font>("NumberFont");

                text.font = font;
                text.fontStyle = FontStyle.Normal;
            }
        }
    }
}
