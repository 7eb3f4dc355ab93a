using Zenject;

namespace VALROVIA.Glocalization.Plugin
{
    /// <summary>
    /// Localized texts: a module value is the text itself.
    /// </summary>
    public class LocalizationTextInstaller : Installer<LocalizationTextInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInstance(new LocalizationConverter(typeof(string), value => value));
        }
    }
}
