using TalreLin.School.Products;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Configs
{
    /// <summary>
    /// The product's stored level-design configs (CSV text), each a TextAsset named after the
    /// activity's fully qualified name under the product's "LD" folder.
    /// </summary>
    public class ConfigManager
    {
        const string folder = "LD/";

        [Inject]
        IProductResourceLoader resourceLoader;

        public bool IsPresent(string name)
        {
            return resourceLoader.LoadProduct<TextAsset>(folder + name, true) != null;
        }

        public string LoadConfig(string name, bool ignoreFail)
        {
            var asset = resourceLoader.LoadProduct<TextAsset>(folder + name, ignoreFail);
            return asset != null ? asset.text : null;
        }
    }
}
