/*
 * Keeps one file-backed storage per product, created on first request: it builds an
 * ObjectFileStorer for a JSON file in that product's folder under the persistent data path and
 * wraps it in a FileBaseStorageWithId. The new storage is cached by product name and registered
 * with the DataStorageManager, so later calls for the same name return the cached instance.
 */
using System.Collections.Generic;
using System.IO;
using TalreLin.AccountServices.Storage;
using TalreLin.School.Products;
using UnityEngine;
using VALROVIA.Persistence;
using Zenject;

namespace TalreLin.School.Books {
    public class BookInfoBundleStorer {
        const string storageKey = "bookInfoBundle";

        ISerializor<string> serializer;
        DataStorageManager dataStorageManager;
        Dictionary<string, IFullDataStorage> dataStorages = new Dictionary<string, IFullDataStorage>();

        public BookInfoBundleStorer(ISerializor<string> serializer, DataStorageManager dataStorageManager) {
            this.serializer = serializer;
            this.dataStorageManager = dataStorageManager;
        }
        public IFullDataStorage GetOrCreateStorage(IProductInfo productInfo) {
            IFullDataStorage storage = null;
            // The cache is keyed by Name alone, so two product infos with the same name share one
            // storage.
            if (!dataStorages.TryGetValue(productInfo.Name, out storage)) {
                var storageName = productInfo.Name + "_" + storageKey;
                var path = GetFilePath(productInfo);
                var storer = new ObjectFileStorer(serializer, path);
                storage = new FileBaseStorageWithId(storer, storageName);
                storer.GetPath();
                dataStorages.Add(productInfo.Name, storage);
                dataStorageManager.InitializeAndAdd(storage, storageName);
            }
            return storage;
        }

        /// <summary>
        /// For a product named "Math" this gives persistentDataPath/Math/bookInfoBundle.json, while
        /// the storage itself is named "Math_bookInfoBundle".
        /// </summary>
        string GetFilePath(IProductInfo productInfo) => Path.Combine(Application.persistentDataPath, productInfo.Name, $"{storageKey}.json");
    }
}
