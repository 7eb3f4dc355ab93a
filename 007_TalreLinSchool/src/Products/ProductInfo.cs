/*
 * Inspector-edited product identity: a name, an id and a year the inspector restricts to 1–12. The
 * name also serves as the resources directory.
 */
using System;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Products
{
    [Serializable]
    public class ProductInfo : IProductInfo
    {
        [SerializeField, Range(1, 12)]
        private int year;
    
        [SerializeField]
        private string name;

        [SerializeField]
        private int id;
        
        public string Name => name;

        public string ResourcesDirectory => name;

        public int Year => year;
    
        public int Id => id;
    }
}
