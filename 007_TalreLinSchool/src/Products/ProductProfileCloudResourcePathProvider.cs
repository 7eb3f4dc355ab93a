/*
 * Maps a profile resource to a cloud path prefixed with the current product's name, e.g. resource
 * "progress.json" for product "Math" becomes "Math/progress.json"; a current product must be set.
 */
using TalreLin.AccountServices.Profiles.Synchronization;
using Ralvania.Profiles;
using Zenject;

namespace TalreLin.School.Products
{
    public class ProductProfileCloudResourcePathProvider : IProfileCloudResourcePathProvider
    {
        private readonly IProductManager productManager;

        public ProductProfileCloudResourcePathProvider(IProductManager productManager)
        {
            this.productManager = productManager;
        }
        
        public string GetRemoteResourcePath(IProfile profile, string resource)
        {
            return productManager.Current.Name + "/" + resource;
        }
    }
}
