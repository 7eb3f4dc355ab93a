using System.Linq;
using Ralvania.CloudStorage.Utilities;
using Ralvania.Profiles;
using TalreLin.School.Products;
using VALROVIA.Persistence;

namespace TalreLin.School.Profiles.Metadata
{
    /// <summary>
    /// Keeps each profile's cloud metadata per product in the app storage, one key per profile and product.
    /// </summary>
    public class ProductProfileMetadataStorer
    {
        const string keyPrefix = "ProfileMetadata/";

        readonly IDataStorage storage;

        public ProductProfileMetadataStorer(IDataStorage storage)
        {
            this.storage = storage;
        }

        static string Key(IProfile profile, IProductInfo product) => keyPrefix + profile.Id + "/" + product.Name;

        public bool TryGetSettings(IProfile profile, IProductInfo product, out ProfileCloudMetadata metadata)
        {
            metadata = GetSettings(profile, product);
            return metadata != null;
        }

        /// <summary>
        /// Null when nothing is kept for this profile and product.
        /// </summary>
        public ProfileCloudMetadata GetSettings(IProfile profile, IProductInfo product)
        {
            var key = Key(profile, product);
            if (!storage.HasKey(key))
                return null;
            return ProfileCloudMetadata.FromBytes(EncodingUtility.GetBytes(storage.GetString(key)).ToArray());
        }

        /// <summary>
        /// Null metadata deletes what is kept.
        /// </summary>
        public void SetSettings(IProfile profile, IProductInfo product, ProfileCloudMetadata metadata)
        {
            var key = Key(profile, product);
            if (metadata == null)
            {
                if (storage.HasKey(key))
                    storage.DeleteKey(key);
                return;
            }
            storage.SetString(key, EncodingUtility.GetString(metadata.ToBytes().ToArray()));
        }

        public void DeleteProfile(IProfile profile)
        {
            foreach (var key in storage.GetAllKeys().Where(k => k.StartsWith(keyPrefix + profile.Id + "/")).ToList())
                storage.DeleteKey(key);
        }
    }
}
