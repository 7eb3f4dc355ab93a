/*
 * Loads Unity objects by path in three scopes, default, product and common, each in untyped and
 * generic forms, with an ignoreFail flag that defaults to false on every call.
 */
using UnityEngine;
using TalreLin.School.Core;

namespace TalreLin.School.Products
{
    public interface IProductResourceLoader
    {
        /// <summary>
        /// Object here is UnityEngine.Object, because System is not imported.
        /// </summary>
        Object Load(string productResourcePath, bool ignoreFail = false);
        T Load<T>(string productResourcePath, bool ignoreFail = false)
            where T : Object;

        Object LoadProduct(string productResourcePath, bool ignoreFail = false);
        T LoadProduct<T>(string productResourcePath, bool ignoreFail = false)
            where T : Object;

        Object LoadCommon(string commonResourcePath, bool ignoreFail = false);
        T LoadCommon<T>(string commonResourcePath, bool ignoreFail = false)
            where T : Object;
    }
}
