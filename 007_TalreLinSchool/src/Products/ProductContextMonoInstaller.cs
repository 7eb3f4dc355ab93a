/*
 * Builds the per-product context from the product that the injected manager reports as current. It
 * binds product-level services and runs the resource bundle installer by hand. It then configures
 * localization from the product's locale settings and modules, and later tags analytics with the
 * product name. Order matters, because the localization step resolves from the container while
 * bindings are still being installed.
 */
using TalreLin.Analytics;
using TalreLin.School.App.Installers;
using TalreLin.School.Core;
using TalreLin.School.Core.Configs;
using TalreLin.School.Core.Tools.Pipes;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Demo;
using TalreLin.School.Glocalization;
using TalreLin.School.Localization;
using TalreLin.School.Utilities.ResourceAsset;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Products
{
    public class ProductContextMonoInstaller : MonoInstaller
    {
        [Inject]
        private IProductManager productManager;

        [SerializeField] private ResourceBundleInstaller resourceBundleInstaller;

        private Product product;
        
        public override void InstallBindings()
        {
            // Cached for Start; the manager must already have a current product here, or the
            // localization and analytics steps fail on null.
            product = productManager.Current;
                
            Container.BindInterfacesAndSelfTo<LocaleHandlerAdderAndRemover>().AsSingle();

            ProductInstaller.Install(Container);
            
            // The bundle installer is a serialized field rather than a container-created object,
            // so it is injected first and then its InstallBindings is called directly.
            Container.Inject(resourceBundleInstaller);
            resourceBundleInstaller.InstallBindings();

            Container.BindInterfacesAndSelfTo<ConfigManager>().AsSingle();
            Container.Bind<ConfigBypasser>().AsSingle();
            
            Container.Bind<ValueableBk>().AsSingle();
            Container.Bind<PipeVlbBk>().AsSingle();
            Container.Bind<TalreLin.School.Utilities.Touchables.TouchableRaycasterManager>().AsSingle();
            // Binds the existing singleton instance instead of letting the container create a new
            // one.
            Container.Bind<MultiTouchMgr>().FromInstance(MultiTouchMgr.Instance).AsSingle();
            
            Container.Resolve<GlocalizationSettingsManager>()
                .SetGlocaleSettings(new GlocalizationSettings(product.LocaleSettings, product.ProductLocalizationModules), true);

            DemoManagerInstaller.Install(Container);
            
            Container.Bind<PedagogyManager>().AsSingle();
        }

        public override void Start()
        {
            base.Start();
            // Uses the product cached during InstallBindings to set the "product" user property.
            Container.Resolve<TalreLin.Analytics.IAnalytics>().SetUserProperty("product", product.Name);
        }
    }
}
