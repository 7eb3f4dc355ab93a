/*
 * Binds a new MemoryDataStorage as the IFullDataStorage with the "Profile" id; unlike the profile
 * file installer, it adds no binding without an id.
 */
namespace TalreLin.School.App.Installers
{
    using UnityEngine;

    using TalreLin.AccountServices.Storage;
    using TalreLin.AccountServices.Profiles.Storage;
    using TalreLin.School.Products;
    using TalreLin.School.Storage;

    using Ralvania.Profiles;

    using global::Zenject;

    using VALROVIA.Persistence;

    public class MemoryDataStorageInstaller : Installer<MemoryDataStorageInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .Bind<IFullDataStorage>()
                .WithId("Profile")
                .FromInstance(new MemoryDataStorage());
        }
    }
}
