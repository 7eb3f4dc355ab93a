using TMPro;
using UnityEngine;
using Zenject;

namespace VALROVIA.Glocalization.Plugin
{
    /// <summary>
    /// Localized TextMeshPro fonts: a module value is the font asset's Resources path.
    /// </summary>
    public class LocalizationTMPFontInstaller : Installer<LocalizationTMPFontInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInstance(new LocalizationConverter(typeof(TMP_FontAsset), value => Resources.Load<TMP_FontAsset>(value)));
        }
    }
}
