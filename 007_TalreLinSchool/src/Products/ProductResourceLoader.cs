/*
 * Loads assets from Unity's Resources folders in three ways: under a folder named after the
 * product, under the shared "Common" folder, or by a path used as given. Each way has an untyped
 * and a generic overload. Each throws ArgumentException naming the full path when nothing loads,
 * unless ignoreFail is set, in which case it returns null.
 */
using System;
using System.IO;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace TalreLin.School.Products
{
    public class ProductResourceLoader : IProductResourceLoader
    {
        private const string Common = "Common";

        private readonly string productName;
        
        public ProductResourceLoader(IProductInfo product)
        {
            // The name is captured once, so the loader keeps using the product it was created for
            // even if the current product changes later.
            productName = product.Name;
        }
        
        public Object LoadProduct(string productResourcePath, bool ignoreFail = false)
        {
            // Joined with the platform separator, e.g. product "Math" and "Audio/intro" give
            // "Math/Audio/intro" where that separator is "/".
            string resourcePath = Path.Combine(productName, productResourcePath);
            var res = Resources.Load(resourcePath);
            if (!ignoreFail && !res)
                throw new ArgumentException($"Resource path '{resourcePath}' not found");

            return res;
        }

        public T LoadProduct<T>(string productResourcePath, bool ignoreFail = false) where T : Object
        {
            string resourcePath = Path.Combine(productName, productResourcePath);
            // Resources.Load<T> returns null when no asset of type T is found at the path, so a
            // type mismatch also throws here.
            var res = Resources.Load<T>(resourcePath);
            if (!ignoreFail && !res)
                throw new ArgumentException($"Resource path '{resourcePath}' not found");

            return res;
        }

        public Object LoadCommon(string commonResourcePath, bool ignoreFail = false)
        {
            string resourcePath = Path.Combine(Common, commonResourcePath);
            var res = Resources.Load(resourcePath);
            if (!ignoreFail && !res)
                throw new ArgumentException($"Resource path '{resourcePath}' not found");

            return res;
        }

        public T LoadCommon<T>(string commonResourcePath, bool ignoreFail = false) where T : Object
        {
            string resourcePath = Path.Combine(Common, commonResourcePath);
            var res = Resources.Load<T>(resourcePath);
            if (!ignoreFail && !res)
                throw new ArgumentException($"Resource path '{resourcePath}' not found");

            return res;
        }

        public Object Load(string resourcePath, bool ignoreFail = false)
        {
            var res = Resources.Load(resourcePath);
            if (!ignoreFail && !res)
                throw new ArgumentException($"Resource path '{resourcePath}' not found");

            return res;
        }

        public T Load<T>(string resourcePath, bool ignoreFail = false) where T : Object
        {
            var res = Resources.Load<T>(resourcePath);
            if (!ignoreFail && !res)
                throw new ArgumentException($"Resource path '{resourcePath}' not found");

            return res;
        }
    }
}
