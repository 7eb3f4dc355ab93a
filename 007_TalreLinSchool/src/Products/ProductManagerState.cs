/*
 * Serializable holder of one current string and a sequence of product strings.
 */
using System;
using System.Collections.Generic;

namespace TalreLin.School.Products
{
    [Serializable]
    public class ProductManagerState
    {
        public string current;
        public IEnumerable<string> products;
    }
}
