using System.IO;
using Ralvania.Profiles;
using UnityEngine;

namespace TalreLin.AccountServices.Profiles.Storage
{
    public static class ProfileStorageUtility
    {
        /// <summary>
        /// The save file of a profile in a product: persistentDataPath/product/profileId.json.
        /// </summary>
        public static string ProfileStoragePath(IProfile profile, string productName)
        {
            return Path.Combine(Application.persistentDataPath, productName, profile.Id + ".json");
        }
    }
}
