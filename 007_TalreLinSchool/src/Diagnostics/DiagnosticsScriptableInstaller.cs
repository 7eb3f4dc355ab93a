/*
 * Creatable installer asset that reuses the base diagnostics installer, but first sets its report
 * builder's source folder to "data".
 */
using TalreLin.AccountServices.Diagnostics.Installers;
using UnityEngine;

namespace TalreLin.School.Diagnostics
{
    [CreateAssetMenu(menuName = "TalreLin/Account Services/Create " + nameof(DiagnosticsScriptableInstaller), fileName = nameof(DiagnosticsScriptableInstaller), order = 10)]
    public class DiagnosticsScriptableInstaller : TalreLin.AccountServices.Diagnostics.Installers.DiagnosticsScriptableInstaller
    {
        public override void InstallBindings()
        {
            // Set before the base call so the base bindings run with this folder.
            reportBuilderSettings.sourceFolder = "data";
            base.InstallBindings();
        }
    }
}
