/*
 * Runs a conflict check when the app resumes, scoped to one product. Session lookup goes through
 * the product-aware session manager for the synchronizer's entity and this product. A resume
 * counts only when that entity is playing the product and the time away is longer than the
 * configured threshold.
 */
using TalreLin.AccountServices.Profiles;
using TalreLin.ApplicationEvents;
using TalreLin.School.Profiles;
using System;
using TalreLin.School.Products;
using TalreLin.School.Profiles.Sessions;
using TalreLin.Views.Spinners;
using Ralvania.Profiles.Session;
using TalreLin.School.Profiles.Synchronization;
using Ralvania.Synchronization;
using TalreLin.AccountServices.Profiles.Synchronization;

namespace TalreLin.School.Profiles
{
    public class ProductProfileSyncStorageOnResume : ProfileSyncStorageOnResume
    {
        private readonly IProductInfo product;
        private readonly IProductProfileSessionManager productProfileSessionManager;

        /// <summary>
        /// The same session manager is handed to the base and also kept here under its
        /// product-aware type. The optional settings are forwarded unchanged.
        /// </summary>
        public ProductProfileSyncStorageOnResume(IApplicationEventManager applicationEventManager, SpinnerView spinnerView, IProductProfileSessionManager productProfileSessionManager, IProductInfo product, TalreLin.AccountServices.Profiles.ProfileSyncStorageOnResume.Settings settings = null) : base(applicationEventManager, spinnerView, productProfileSessionManager, settings)
        {
            this.product = product;
            this.productProfileSessionManager = productProfileSessionManager;
        }

        protected override IProfileSession GetOrCreate()
        {
            return productProfileSessionManager.GetOrCreate(Synchronizer.Entity, product);
        }

        public override void OnApplicationResume(TimeSpan inactivity)
        {
            // IsPlaying is checked first. The threshold test is strict: with a threshold of 30, a
            // 30-second absence does nothing and a 31-second one checks conflicts.
            if (productProfileSessionManager.IsPlaying(Synchronizer.Entity, product) && inactivity.TotalSeconds > settings.inactivityTimeBeforeTrigger)
            {
                CheckConflicts();
            }
        }
    }
}
