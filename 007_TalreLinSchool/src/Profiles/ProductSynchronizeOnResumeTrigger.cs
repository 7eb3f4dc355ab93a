/*
 * Synchronizes when the app resumes, but only for the product that is currently active. It fires
 * when the current product's name matches this trigger's product, no sync is running, and the time
 * away exceeds the threshold. Each triggered sync is logged.
 */
using System;
using TalreLin.School.Profiles;
using Ralvania.Synchronization;
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.AccountServices.Profiles;
using TalreLin.School.Products;
using TalreLin.ApplicationEvents;
using TalreLin.AccountServices.Profiles.Synchronization.Triggers;

namespace TalreLin.School.Profiles
{
    public class ProductSynchronizeOnResumeTrigger : SynchronizeOnResumeTrigger
    {
        IProductManager productManager;
        IProductInfo product;

        public ProductSynchronizeOnResumeTrigger(IProductInfo product, IProductManager productManager, 
            IApplicationEventManager applicationEventManager, SynchronizeOnResumeTrigger.Settings settings = null) : base(applicationEventManager, settings)
        {
            this.product = product;
            this.productManager = productManager;
        }

        public override void OnApplicationResume(TimeSpan inactivity)
        {
            // The null checks come before the Name comparison so neither side is dereferenced when
            // absent. Products match by Name, not by reference. With an intervalThreshold of 300,
            // a 301-second absence syncs and a 300-second one does not.
            if(productManager.Current != null && product != null && 
                productManager.Current.Name == product.Name && !Synchronizer.IsSynchronizing && inactivity.TotalSeconds > settings.intervalThreshold)
            {
                UnityEngine.Debug.Log($"{ GetType().Name} sync {Synchronizer.GetType()} after sleep time {inactivity.TotalSeconds}s > {settings.intervalThreshold}s");
                // Fire-and-forget; cancellation is reported as a flag rather than thrown.
                Synchronizer.Synchronize().SuppressCancellationThrow();
            }
        }
    }
}
