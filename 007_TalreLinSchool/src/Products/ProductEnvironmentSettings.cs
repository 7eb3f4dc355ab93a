/*
 * Serializable settings holder with a single flag, hasDemo, false unless set.
 */
using System;
using Zenject;

namespace TalreLin.School.Products
{
    [Serializable]
    public class ProductEnvironmentSettings
    {
        public bool hasDemo;

        public ProductEnvironmentSettings()
        {
        }
    }
}
