/*
 * Adjusts fonts on achievement views and copies a view's text into the zoom viewer. Condition
 * reapplies the font rules and subscribes the zoom handler. Only achievements with a Number
 * thumbnail get a font: text-based components whose name contains "COIN", or guids containing
 * "TIMEDIGIT", get the default font from settings. All other Number achievements get the localized
 * number font and math-formatted text.
 */
using TalreLin.School.Core.Achievements.Components;
using TalreLin.School.Core.Achievements.Config;
using System;
using System.Linq;
using Zenject;
using VALROVIA.Achievements;
using VALROVIA.MathExpression;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Glocalization;

namespace TalreLin.School.Core.Achievements.Adapter
{
    public class AchievementViewLocalizer : IAchievementViewConditioner, IInitializable
    {
        [Inject]
        LocaleManager localeManager;
        [Inject]
        AchievementAdapterSettings settings;
        [Inject]
        AchievementMenuViewManager viewManager;
        [Inject]
        LocalizationManager localizationManager;

        public void Initialize()
        {
        }

        public void Condition(IAchievement achievement, IAchievementView view)
        {
            // Removing the handler before adding it means conditioning the same view repeatedly
            // leaves exactly one subscription.
            view.OnZoomRequest -= OnViewZoomRequest;
            OnAchievementRefreshed(achievement, view);
            view.OnZoomRequest += OnViewZoomRequest;
        }

        public void OnAchievementRefreshed(IAchievement achievement, IAchievementView view)
        {
            if (achievement.ThumbnailType == AchievementThumbnailType.Number)
            {
                AchievementTextBase achievementTextBased = achievement.GetComponent<IAchievementTextBased>() as AchievementTextBase;
                // The Unity bool check is false when the component is missing, destroyed or not an
                // AchievementTextBase, since the as cast yields null.
                if (achievementTextBased)
                {
                    if (achievementTextBased.name.Contains("COIN") || achievement.Guid.Contains("TIMEDIGIT"))
                        ApplyDefaultFont(view as AchievementView);
                    else ApplyNumberFont(view as AchievementView);
                }
                else
                    ApplyNumberFont(view as AchievementView);
            }
        }

        void OnViewZoomRequest(IAchievementView view)
        {
            var achievement = view as AchievementView;
            // Passing true lets inactive children be found as well.
            var t = achievement.GetComponentInChildren<Text>(true);
            var zoomText = viewManager.AchievementViewer.GetComponentInChildren<Text>(true);
            // The zoom viewer shows the formatted text in the same font as the view.
            zoomText.text = MathExpressionFormatter.Format(t.text);
            zoomText.font = t.font;
        }

        void ApplyDefaultFont(AchievementView view)
        {
            var text = view.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.font = settings.defaultFont;
            }
        }
        void ApplyNumberFont(AchievementView view)
        {
            var text = view.GetComponentInChildren<Text>();
            if (text != null)
            {
                var font = localizationManager.Get<Font>("NumberFont");
                text.font = font;
                text.fontStyle = FontStyle.Normal;
                // The material is taken from the new font so the text renders with that font's
                // material.
                text.material = text.font.material;
                text.text = MathExpressionFormatter.Format(text.text);
            }
        }

    }
}
