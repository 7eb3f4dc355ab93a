namespace VALROVIA.Glocalization
{
    /// <summary>
    /// Told by the LocaleManager each time the content locale or the UI locale is set.
    /// </summary>
    public interface ILocaleHandler
    {
        void OnLocaleSet(Glocale locale, Glocale localeUI);
    }
}
