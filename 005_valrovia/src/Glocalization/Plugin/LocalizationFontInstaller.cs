using UnityEngine;
using Zenject;

namespace VALROVIA.Glocalization.Plugin
{
    /// <summary>
    /// Localized fonts: a module value is the font's Resources path.
    /// </summary>
    public class LocalizationFontInstaller : Installer<LocalizationFontInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInstance(new LocalizationConverter(typeof(Font), value => Resources.Load<Font>(value)));
        }
    }
}
