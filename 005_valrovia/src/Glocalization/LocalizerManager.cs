/*
 * Keeps a list of localizers and drives their Localize calls. Each new one is initialized, then
 * localized at once in the current UI locale, and every locale change localizes them all again
 * with force set.
 */
using System.Collections.Generic;

namespace VALROVIA.Glocalization
{
    /// <summary>
    /// Localizes each registered localizer at once in the UI locale, and again whenever a locale is set.
    /// </summary>
    public class LocalizerManager : ILocaleHandler
    {
        private readonly List<ILocalizer> localizers = new List<ILocalizer>();
        private readonly LocaleManager localeManager;
        private readonly LocalizationManager localizationManager;

        public LocalizerManager(LocaleManager localeManager, LocalizationManager localizationManager)
        {
            this.localeManager = localeManager;
            this.localizationManager = localizationManager;
            // The constructor subscribes to locale changes, so the manager hears every locale set
            // from the moment it is built.
            localeManager.RegisterLocaleHandler(this);
        }

        public void Register(ILocalizer localizer)
        {
            localizers.Add(localizer);
            localizer.Initialize();
            localizer.Localize(localeManager.CurrentLocaleUI, localizationManager);
        }

        public void Unregister(ILocalizer localizer)
        {
            localizers.Remove(localizer);
        }

        public void OnLocaleSet(Glocale locale, Glocale localeUI)
        {
            foreach (var localizer in localizers.ToArray())
            {
                // Only the UI locale is passed on, and the content locale is ignored. The list is
                // copied so that a localizer can unregister during the loop.
                localizer.Localize(localeUI, localizationManager, true);
            }
        }
    }
}
