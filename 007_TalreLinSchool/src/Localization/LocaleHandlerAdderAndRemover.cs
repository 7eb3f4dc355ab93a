/*
 * Registers every injected locale handler with the locale manager when Zenject initializes it, and
 * unregisters the same list when it is disposed.
 */
using System.Collections.Generic;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Localization
{ 
    public class LocaleHandlerAdderAndRemover : IInitializable, System.IDisposable
    {
        readonly LocaleManager localeManager;
        readonly List<ILocaleHandler> localeHandlers;

        /// <summary>
        /// InjectLocal takes the handler list from this container only, not from parent containers.
        /// </summary>
        public LocaleHandlerAdderAndRemover(LocaleManager localeManager, [InjectLocal] List<ILocaleHandler> localeHandlers)
        {
            this.localeManager = localeManager;
            this.localeHandlers = localeHandlers;
        }

        public void Initialize()
        {
            foreach(ILocaleHandler localeHandler in localeHandlers)
            {
                localeManager.RegisterLocaleHandler(localeHandler);
            }
        }

        public void Dispose()
        {
            foreach (ILocaleHandler localeHandler in localeHandlers)
            {
                localeManager.UnregisterLocaleHandler(localeHandler);
            }
        }
    }

}
