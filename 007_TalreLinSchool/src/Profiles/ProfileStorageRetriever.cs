using System.IO;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using TalreLin.School.Products;
using UnityEngine;

namespace TalreLin.School.Profiles
{
    /// <summary>
    /// Gives back to the profile manager the profiles that lost their entry but whose save file is still in the current
    /// product's folder (persistentDataPath/product/profileId.json): each is added again under its id, named after it.
    /// </summary>
    public class ProfileStorageRetriever
    {
        private readonly ProfileManager profileManager;
        private readonly IProductManager productManager;

        public ProfileStorageRetriever(ProfileManager profileManager, IProductManager productManager)
        {
            this.profileManager = profileManager;
            this.productManager = productManager;
        }

        public async UniTask RetrieveLostProfiles(CancellationToken cancellationToken)
        {
            var folder = Path.Combine(Application.persistentDataPath, productManager.Current.Name);
            if (!Directory.Exists(folder))
            {
                return;
            }

            // A profile's file is named by its id (a Guid); the product's other files (its book locations) are none.
            foreach (var file in Directory.GetFiles(folder, "*.json").Where(f => System.Guid.TryParse(Path.GetFileNameWithoutExtension(f), out _)))
            {
                cancellationToken.ThrowIfCancellationRequested();
                var id = Path.GetFileNameWithoutExtension(file);
                if (profileManager.All(profile => profile.Id != id))
                {
                    Debug.Log("Retrieved lost profile " + id);
                    profileManager.Add(new Profile(id) { Nickname = id });
                }
            }
        }
    }
}
