/*
 * Bundle whose stored paths use a {0} placeholder for the injected product's name: Add swaps the
 * name for {0}, and GetPath swaps it back. For example, with the name Math, the path
 * Products/Math/Icon is stored as Products/{0}/Icon.
 */
using System;
using TalreLin.School.Products;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Utilities.ResourceAsset
{
    [CreateAssetMenu(menuName = "We Want To Create/Resources/ProductResourceBundle", fileName = "ResourceBundle")]
    public class ProductResourceBundle : ResourceBundle
    {
        [InjectAttribute]
        private ProductInfo productInfo;

        protected override string GetPath(string alias)
        {
            return string.Format(base.GetPath(alias), productInfo.Name);
        }

        public override void Add(string alias, string path)
        {
            base.Add(alias, productInfo != null ? path.Replace(productInfo.Name, "{0}") : path);
        }
    }
}
