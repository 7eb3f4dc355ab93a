/*
 * Holds the product list and the current product, with lookup by name and an
 * onCurrentProductSelected event using ProductHandler, which takes one Product.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Hub.Navigation;

namespace TalreLin.School.Products
{
    public delegate void ProductHandler(Product product);

    public interface IProductManager
    {
        event ProductHandler onCurrentProductSelected;

        IEnumerable<Product> Products { get; }

        void SetProducts(IEnumerable<Product> products);
        Product GetProduct(string productName);

        Product Current { get; set; }
    }
}
