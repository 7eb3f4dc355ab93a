/*
 * Two locale handlers react to a newly set UI locale: one restarts the sound manager with its
 * culture, the other makes it the calling thread's UI culture.
 */
using System.Globalization;
using System.Threading;
using VALROVIA.Glocalization;

namespace TalreLin.School.Localization.Bridge
{
    public class SoundLocaleHandler : ILocaleHandler
    {
        public void OnLocaleSet(Glocale locale, Glocale localeUI)
        {
            NbrSoundMgr.StartLanguage(localeUI.CultureInfo);
        }
    }

    public class ThreadLocaleHandler : ILocaleHandler
    {
        public void OnLocaleSet(Glocale locale, Glocale localeUI)
        {
            Thread.CurrentThread.CurrentUICulture = localeUI.CultureInfo;
        }
    }
}
