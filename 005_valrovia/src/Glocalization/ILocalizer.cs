namespace VALROVIA.Glocalization
{
    /// <summary>
    /// Something that fills its texts for a locale; the LocalizerManager tells it when it registers and on each locale
    /// change.
    /// </summary>
    public interface ILocalizer
    {
        void Initialize();

        void Localize(Glocale locale, LocalizationManager localizationManager, bool force = false);
    }
}
