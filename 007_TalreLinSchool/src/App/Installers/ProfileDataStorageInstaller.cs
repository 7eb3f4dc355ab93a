/*
 * Builds file-backed storage for the injected profile and product and binds that one instance
 * twice: as the default IFullDataStorage and under the "Profile" id. The storage path comes from
 * the profile and the product name, and the file storer uses the injected string serializer. The
 * first consistency check forces the profile model to be consistent; later checks only verify it.
 */
namespace TalreLin.School.App.Installers
{
    using UnityEngine;

    using TalreLin.AccountServices.Storage;
    using TalreLin.AccountServices.Profiles.Storage;
    using TalreLin.School.Products;
    using TalreLin.School.Storage;
    using TalreLin.School.Session;
    using TalreLin.School.Backstages;
    using TalreLin.School.Profiles.Configuration;

    using Ralvania.Profiles;

    using global::Zenject;

    using VALROVIA.AccountServices;
    using VALROVIA.Persistence;
    using TalreLin.School.TimeHelpNotification;

    public class ProfileDataStorageInstaller : Installer<ProfileDataStorageInstaller>
    {
        [Inject]
        private IProductInfo product;

        [Inject]
        private IProfile profile;

        [Inject]
        private VALROVIA.Persistence.ISerializor<string> serializer;

        public override void InstallBindings()
        {
            var path = ProfileStorageUtility.ProfileStoragePath(profile, product.Name);

            IObjectFileStorer fileStorer = new ObjectFileStorer(serializer, path, false);
            var fileStorage = new FileBaseStorageWithId(fileStorer, profile.Id);

            // Declared before assignment so the anonymous method can remove itself by reference.
            ConsistencyCheckCallback forceConsistency = null;
            forceConsistency = delegate(object source, string s)
            {
                DataConsistencyUtility.ForceProfileModelConsistency(source, s);
                // Swapping handlers inside the callback makes forcing a one-time step.
                fileStorage.OnCheckConsistency -= forceConsistency;
                fileStorage.OnCheckConsistency += DataConsistencyUtility.CheckProfileModel;
            };
            fileStorage.OnCheckConsistency += forceConsistency;

            Container
                .Bind<IFullDataStorage>()
                .FromInstance(fileStorage);

            Container
                .Bind<IFullDataStorage>()
                .WithId("Profile")
                .FromInstance(fileStorage);

            Container
                .BindInterfacesTo<TalreLin.AccountServices.Storage.DataStorageManagerAdderAndRemover>()
                .AsSingle();
        }
    }
}
