/*
 * ScriptableObject asset that bundles one product's configuration: identity from productInfo,
 * localization modules, locale, and settings objects for menus, curriculum, hub, activities,
 * stickers, teacher mode and speech. GetSettings enumerates these as plain objects, and
 * GetSetting<T> returns the first whose runtime type matches T. Callers can therefore fetch any
 * setting by type without a dedicated member for each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.AccountServices.MainMenu;
using TalreLin.AccountServices.Profiles.Views;
using TalreLin.School.Core;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Core.Activities.Quiz.Results;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using TalreLin.School.Core.Unlockables;
using TalreLin.School.Core.Unlockables.Unlockers;
using TalreLin.School.Demo;
using TalreLin.School.Glocalization;
using TalreLin.School.Hub;
using TalreLin.School.Hub.Customizable;
using TalreLin.Transitions;
using TalreLin.Views.Phases;
using UnityEngine;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Products
{
    [CreateAssetMenu(fileName = "Product", menuName = "TalreLin/School/Create Product", order = 1)]
    public class Product : ScriptableObject, IProductInfo
    {
        [Header("Login Access")] 
        [SerializeField] ProductInfo productInfo;
        [SerializeField] ProductEnvironmentSettings productEnvironmentSettings;
        /// <summary>
        /// Exposed only through ProductLocalizationModules; GetSettings does not yield this list,
        /// so GetSetting cannot return it.
        /// </summary>
        [SerializeField] List<GlocalizationModule> productLocalizationModules;
        [SerializeField] LocaleSettings localeSettings;
        [SerializeField] ProfileAvatarBundle profileManagerSettings;
        [SerializeField] MainMenuController.Settings mainMenuSettings;

        [Header("School")] 
        [SerializeField] ScriptableCurriculum curriculum;
        [SerializeField] SceneTransitioner.Settings transition;
        [SerializeField] TalreLin.AccountServices.TeacherAccess.TeacherWeb.Settings teacherWebSettings;
        [SerializeField] DemoManager.Settings demoSettings;
        [SerializeField] HubConfig hubConfig;
        [SerializeField] FeedbackPlayer.Settings animEndSettings;
        [SerializeField] ActivityQuizStarBarView.Settings animStarSettings;
        [SerializeField] ProgressionLineItem.Settings progressionLineItemSettings;
        [SerializeField] PedagogyManager.Settings pedagogyManagerSettings;
        [SerializeField] Stickers.StickerManager.Settings stickerManagerSettings;
        [SerializeField] Stickers.Packs.StickerPackManager.Settings stickerPackManagerSettings;
        [SerializeField] ActivitySandboxSettings sandboxSettings;
        [SerializeField] ActivityQuizSettings quizSettings;
        [SerializeField] TalreLin.School.Activities.NoomModel2_Sandbox.ModelisationSbx2.Settings modelisation2SandboxSettings;
        [SerializeField] SandboxQuestionsImportSettings sandboxQuestionsImportSettings;
        [SerializeField] SessionGoalsImportSettings sessionGoalsImportSettings;
        [SerializeField] TeacherModeSettings teacherModeSettings;
        [SerializeField] TextToSpeechSettings textToSpeechSettings;

        /// <summary>
        /// Name, Year, Id and ResourcesDirectory read straight through to productInfo rather than
        /// keeping their own values.
        /// </summary>
        public string Name => productInfo.Name;
        public int Year => productInfo.Year;
        public int Id => productInfo.Id;
        public string ResourcesDirectory => productInfo.ResourcesDirectory;
        public LocaleSettings LocaleSettings => localeSettings;
        public IEnumerable<GlocalizationModule> ProductLocalizationModules => productLocalizationModules;
        /// <summary>
        /// The setter replaces the asset's curriculum, and later GetSettings calls yield the new
        /// value.
        /// </summary>
        public ScriptableCurriculum Curriculum { get => curriculum; set => curriculum = value; }

        /// <summary>
        /// Order matters to GetSetting: when more than one entry is compatible with T, the earlier
        /// one wins. Only curriculum is guarded here. The other entries are yielded as they stand,
        /// and OfType later drops any nulls.
        /// </summary>
        public IEnumerable<object> GetSettings()
        {
            yield return productInfo;
            yield return productEnvironmentSettings;
            yield return localeSettings;
            yield return mainMenuSettings;
            yield return profileManagerSettings;
            if (curriculum) yield return curriculum;
            yield return transition;
            yield return teacherWebSettings;
            yield return hubConfig;
            yield return animEndSettings;
            yield return animStarSettings;
            yield return progressionLineItemSettings;
            yield return pedagogyManagerSettings;
            yield return stickerManagerSettings; 
            yield return stickerPackManagerSettings;
            yield return sandboxSettings;
            yield return quizSettings;
            yield return demoSettings;
            yield return modelisation2SandboxSettings;
            yield return sandboxQuestionsImportSettings;
            yield return sessionGoalsImportSettings;
            yield return teacherModeSettings;
            yield return textToSpeechSettings;
        }

        /// <summary>
        /// Lazily walks GetSettings until the first non-null item assignable to T. For example,
        /// GetSetting&lt;SceneTransitioner.Settings&gt;() returns transition. If nothing matches,
        /// it throws ArgumentException naming T. For a value type T the null test cannot hold, so a
        /// missing setting comes back as default(T) instead.
        /// </summary>
        public T GetSetting<T>()
        {
            var result = GetSettings().OfType<T>().FirstOrDefault();
            if(result == null) throw new ArgumentException("No setting of type " + typeof(T).Name + " found");
            return result;
        }
        
        /// <summary>
        /// Lists and logs of Product show its name.
        /// </summary>
        public override string ToString() => Name;
    }
}
