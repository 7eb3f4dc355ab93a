/*
 * Deletes a profile's storage file for each product when the sync profile manager reports that the
 * profile was removed. Initialize subscribes the handler and Dispose unsubscribes it. Each path is
 * rebuilt from the profile and the product name, as the profile storage installer does. Files that
 * do not exist are skipped.
 */
using System.IO;

using UnityEngine;

using Zenject;

using TalreLin.AccountServices.Profiles.Storage;
using TalreLin.School.Products;

using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;

namespace TalreLin.School.App.Installers
{
    public class ProfileStorageRemover : IInitializable, System.IDisposable
    {
        private readonly ISyncProfileManager    profileManagerAsync;
        private readonly ProductBundle          products;

        public ProfileStorageRemover(ISyncProfileManager profileManagerAsync, ProductBundle products)
        {
            this.profileManagerAsync    = profileManagerAsync;
            this.products               = products;
        }

        public void Initialize()
        {
            profileManagerAsync.onRemoved += OnProfileRemoved;
        }

        private void OnProfileRemoved(IProfile profile)
        {
            foreach (var product in products.Products)
            {
                var profilePath = ProfileStorageUtility.ProfileStoragePath(profile, product.Name);
                try
                {
                    if (File.Exists(profilePath))
                        File.Delete(profilePath);
                }
                catch (IOException ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        public void Dispose()
        {
            profileManagerAsync.onRemoved -= OnProfileRemoved;
        }
    }
}
