/*
 * A product-aware profile synchronizer that builds its inner synchronizer through a factory and
 * hands it a path provider scoped to the current product. Remote resource paths take the form
 * "<product name>/<resource>".
 */
using Ralvania.CloudStorage;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using Ralvania.Synchronization;

using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.School.Products;

namespace TalreLin.School.Profiles.Synchronization {
	public class ProductProfilePathProviderSynchronizer : ProductProfileSynchronizer {
		private global::Zenject.IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>> synchronizerFactory;

		public ProductProfilePathProviderSynchronizer(
			IProductManager productManager, 
			IProfile entity, 
			global::Zenject.IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>> 
			synchronizerFactory
		) : base(productManager, entity) {
			this.synchronizerFactory = synchronizerFactory;
		}

		protected override ISynchronizer<IProfile> CreateSynchronizer() {
			// The product name is read once when the synchronizer is created, so a later product
			// change doesn't alter this path provider; a current product must exist at this point.
			return synchronizerFactory.Create(entity, new PathProvider(productManager.Current.Name));
		}

		internal class PathProvider: IProfileCloudResourcePathProvider {
			private string productName = "";

			public PathProvider(string productName) {
				this.productName = productName;
			}

			public string GetRemoteResourcePath(IProfile profile, string resource) {
				// The profile argument is ignored, so every profile shares the same path for a
				// given product and resource; for example, product "Math" and resource
				// "state.json" give "Math/state.json".
				return $"{productName}/{resource}";
			}
		}
	}
}
