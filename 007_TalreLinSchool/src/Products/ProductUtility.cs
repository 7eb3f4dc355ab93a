using System.Linq;
using UnityEngine;

namespace TalreLin.School.Products
{
    public static class ProductUtility
    {
        /// <summary>
        /// The product a scene played on its own runs with: the first product of the app's bundle.
        /// </summary>
        public static Product GetCurrentProduct()
        {
            return Resources.Load<ProductBundle>("ProductBundle").Products.First();
        }
    }
}
