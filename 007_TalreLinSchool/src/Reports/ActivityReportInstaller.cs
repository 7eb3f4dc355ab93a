/*
 * Registers ActivityReportManager and ActivityReportSynchronizer in the Zenject container as
 * single instances. Each is bound to its own type and to every interface it implements, so all
 * injections of either one share the same object.
 */
using TalreLin.BestAppEver.Installers;
using TalreLin.School.App.Endpoint;
using VALROVIA.Extensions.Abstractions;
using Ralvania;
using Ralvania.Profiles;
using Ralvania.Synchronization;
using Ralvania.Synchronization.CloudStorageSynchronizer;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Reports
{
    public class ActivityReportInstaller : Installer<ActivityReportInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ActivityReportManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<ActivityReportSynchronizer>().AsSingle();
        }
    }
}
