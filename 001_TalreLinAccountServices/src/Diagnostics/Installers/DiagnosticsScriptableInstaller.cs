using System;
using UnityEngine;
using Zenject;

namespace TalreLin.AccountServices.Diagnostics.Installers
{
    /// <summary>
    /// Binds the settings of the diagnostics report, among them the folder (under the app's data path) that the report is
    /// built from. Subclasses set them before calling the base bindings.
    /// </summary>
    public class DiagnosticsScriptableInstaller : ScriptableObjectInstaller
    {
        [SerializeField] protected ReportBuilderSettings reportBuilderSettings;

        public override void InstallBindings()
        {
            Container.BindInstance(reportBuilderSettings);
        }

        [Serializable]
        public class ReportBuilderSettings
        {
            public string sourceFolder;
        }
    }
}
