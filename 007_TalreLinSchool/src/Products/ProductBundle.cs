/*
 * Holds an inspector-assigned product list and looks products up by name or id, returning the
 * first match in list order or null when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Products
{
    [CreateAssetMenu(menuName = "TalreLin/School/Product/ProductBundle")]
    public class ProductBundle : ScriptableObject
    {
        [SerializeField]
        protected List<Product> products;

        public IEnumerable<Product> Products => products;

        public Product GetProduct(string name)
        {
            return products.Where(p => p.Name == name).FirstOrDefault();
        }
        
        public Product GetProduct(int id)
        {
            return products.Where(p => p.Id == id).FirstOrDefault();
        }
        
        /// <summary>
        /// Same lookup as GetProduct(int), with the result also reported as a bool so callers can
        /// branch without a null check.
        /// </summary>
        public bool TryGetProduct(int id, out Product product)
        {
            product = products.Where(p => p.Id == id).FirstOrDefault();
            return product != null;
        }
    }
}
