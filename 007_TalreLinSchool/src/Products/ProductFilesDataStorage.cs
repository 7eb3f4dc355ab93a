/*
 * Implements the persistence storage interface with one text file per key, kept in a folder named
 * after the product inside Unity's persistent data path. Keys are relative file paths, so a key
 * containing separators lands in a subfolder. The static helpers compute and delete that folder
 * without needing an instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using VALROVIA.Persistence;
using Zenject;

namespace TalreLin.School.Products
{
    public class ProductFilesDataStorage : IDataStorage
    {
        private readonly string productStoragePath;

        public ProductFilesDataStorage(IProductInfo product)
        {
            productStoragePath = GetProductStorageFolderPath(product);
        }

        public static void CleanProductStorage(IProductInfo product)
        {
            var p = GetProductStorageFolderPath(product);
            Debug.LogFormat("Deleting {0}", p);
            if(Directory.Exists(p))
                Directory.Delete(p, true);
        }
        
        public static string GetProductStorageFolderPath(IProductInfo product)
        {
            return Path.Combine(Application.persistentDataPath, product.Name);
        }

        public void SetString(string productFilePath, string fileContents)
            => File.WriteAllText(Path.Combine(productStoragePath, productFilePath), fileContents);

        public string GetString(string productFilePath, string defaultContent = "")
        {
            var completePath = Path.Combine(productStoragePath, productFilePath);
            
            if(!File.Exists(completePath))
                return defaultContent;
            
            return File.ReadAllText(completePath);
        }

        public bool HasKey(string productFilePath) 
            => File.Exists(Path.Combine(productStoragePath, productFilePath));

        public void DeleteKey(string productFilePath)
        {
            var completePath = Path.Combine(productStoragePath, productFilePath);
            
            if(File.Exists(completePath))
                File.Delete(completePath);
        }

        /// <summary>
        /// Removes the whole product folder, so later writes throw until it is recreated; this call
        /// also throws if the folder is already missing.
        /// </summary>
        public void DeleteAll() => Directory.Delete(productStoragePath, true);

        public List<string> GetAllKeys()
        {
            // Strips the folder path and one separator from each full path, e.g.
            // "<persistent>/Math/a/b.json" becomes "a/b.json", giving keys that GetString accepts.
            return Directory.GetFiles(productStoragePath, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(productStoragePath.Length +1))
                .ToList();
        }
    }
}
