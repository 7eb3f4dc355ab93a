/*
 * Copies the product's demo availability into DemoManager. When the optional settings request demo
 * mode, it then forces the user into a subscribed, not-completed state.
 */
using TalreLin.School.Products;
using System;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Demo
{
	public class DemoManagerInstaller : Installer<DemoManagerInstaller>
	{
		[Serializable]
		public class Settings
		{
			public bool isDemoMode = false;
			public bool useCustomAccountID = false;
			public string customAccountID;
		}

		[InjectOptional] private Settings settings;
		[Inject] private IProductInfo productInfo;
		[Inject] private DemoManager demoManager;
		[Inject] private ProductEnvironmentSettings productEnvironmentSettings;

		public override void InstallBindings()
		{
            // Set first so the events raised by the later assignments already see the product
            // flag.
            demoManager.ProductHasDemo = productEnvironmentSettings.hasDemo;

            if (settings != null && settings.isDemoMode)
            {
                Debug.LogWarning("Demo Mode activated from injection (Product Menu)");

                // The flags are still set below, but IsDemoMode stays false because ProductHasDemo
                // is false; only this warning reveals it.
                if (!demoManager.ProductHasDemo)
                {
                    Debug.LogWarning("Demo Mode is disabled for Current Product " + productInfo.Name);
                }

                demoManager.UserHasSubscribedDemo = settings.isDemoMode;
                demoManager.UserHasCompletedDemo = !settings.isDemoMode;
            }
        }
	}
}
