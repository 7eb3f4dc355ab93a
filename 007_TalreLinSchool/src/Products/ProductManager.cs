/*
 * Tracks which products are available and which one is current, saves both as product names in
 * JSON under one storage key, and restores them through the product bundle at startup. Setting
 * Current rebinds Product in the shared container, saves state, creates the product's data folder
 * and raises onCurrentProductSelected. A change to a null user clears both the list and the
 * current product.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using VALROVIA.Persistence;
using Zenject;
using VALROVIA.LoginAccess;
using VALROVIA.Backend.UserBackend;

namespace TalreLin.School.Products
{
    public class ProductManager : IProductManager, IInitializable
    {
        private const string serializationKey = "ProductManager.Save";

        public event ProductHandler onCurrentProductSelected;
        
        public IEnumerable<Product> Products => products;

        private List<Product> products = new List<Product>();

        public Product GetProduct(string productName)
        {
            return products.FirstOrDefault(p => p.Name == productName);
        }
        
        /// <summary>
        /// Backing field; assign through Current or SetCurrentProduct so that the container binding
        /// and saved state stay in step.
        /// </summary>
        private Product current;
        
        private readonly LoginAccessController loginAccessController;
        private readonly IDataStorage dataStorage;
        private readonly ProductBundle productBundle;
        private readonly DiContainer container;

        private readonly JsonSerializor serializer = new JsonSerializor();
        
        public Product Current
        {
            get => current;
            set => SetCurrentProduct(value);
        }

        public ProductManager(IDataStorage dataStorage, ProductBundle productBundle, LoginAccessController loginAccessController, DiContainer container)
        {
            this.dataStorage = dataStorage;
            this.productBundle = productBundle;
            this.loginAccessController = loginAccessController;
            this.container = container;

            this.loginAccessController.OnCurrentUserChanged += OnCurrentUserChanged;
        }

        /// <summary>
        /// When nothing was saved before, there is no current product after start-up, unless a launcher bound the one it
        /// launched (ProductMenuController, in the StaticContext): that one is current.
        /// </summary>
        public void Initialize()
        {
            // Read before restoring state, because SetState unbinds Product and would discard the
            // launcher's binding.
            var launched = container.HasBinding<Product>() ? container.Resolve<Product>() : null;
            if (TryLoadState(out var state))
                SetState(state);
            // Applied last, so a launched product overrides the saved one; with no saved state and
            // no launcher, Current stays null.
            if (launched != null)
                Current = launched;
        }

        private void OnCurrentUserChanged(IUserInfo currentUser)
        {
            if (currentUser == null)
            {
                Clear();
            }
        }

        public void SetProducts(IEnumerable<Product> products)
        {
            this.products.Clear();
            this.products.AddRange(products);
            // Saves immediately; the current product is left unchanged even if it is missing from
            // the new list.
            PersistState();
        }

        private bool TryLoadState(out ProductManagerState save)
        {
            save = new ProductManagerState();
            
            // A missing key leaves the default empty state and returns false, so Initialize skips
            // SetState.
            if(!dataStorage.HasKey(serializationKey))
                return false;

            var stringData = dataStorage.GetString(serializationKey);
            save = serializer.Deserialize<ProductManagerState>(stringData);
            
            return true;
        }

        private void PersistState()
        {
            dataStorage.SetString(serializationKey, serializer.Serialize(GetState()));
        }

        private void SetState(ProductManagerState state)
        {
            products.Clear();
            // Names absent from the bundle are dropped and duplicates are kept once, e.g. saved
            // ["A","X","A"] with X unknown yields [A].
            foreach (var p in state.products)
            {
                var product = productBundle.GetProduct(p);
                if (product != null && !products.Contains(product))
                    products.Add(product);
            }

            // An empty or unknown saved name yields null, which still goes through
            // SetCurrentProduct, unbinding Product and firing the event with null.
            SetCurrentProduct(productBundle.GetProduct(state.current));
        }

        private ProductManagerState GetState() => new ProductManagerState
        {
            current = Current ? Current.Name : "", //product that are able to be selected are always valid, unless nothing has been selected yet
            products = products.ConvertAll(p => p.Name)
        };

        private void SetCurrentProduct(Product product)
        {
            current = product;
            
            // Both the self binding and the interface bindings are removed, so the previous
            // product is no longer resolvable.
            if (container.HasBinding<Product>())
            {
                container.Unbind<Product>();
                container.UnbindInterfacesTo<Product>();
            }
            
            // Saved before the new binding and the event, and also when product is null, which
            // writes an empty current name.
            PersistState();
            
            if (product != null)
            {
                container.BindInterfacesAndSelfTo<Product>().FromInstance(product);
                //in case of first access, create the corresponding data folder
                string folderName = Path.Combine(Application.persistentDataPath, product.Name);
                // Same folder that ProductFilesDataStorage uses, so its writes for this product
                // can succeed.
                if (!Directory.Exists(folderName))
                    Directory.CreateDirectory(folderName);
            }
            
            onCurrentProductSelected?.Invoke(current);
        }

        public void Clear()
        {
            products.Clear();
            // Clearing the list first makes the save inside SetCurrentProduct persist an empty
            // list and an empty current name.
            SetCurrentProduct(null);
        }
    }
}
