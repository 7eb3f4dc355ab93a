/*
 * Puts the user into an active demo (subscribed, not completed) whenever its bindings are
 * installed, and binds a Profile nicknamed "Demo" into this context's container.
 */
using TalreLin.School.Profiles;
using TalreLin.School.Products;
using Ralvania.Profiles;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Demo
{
	[RequireComponent(typeof(ProfileContextMonoInstaller))]
	public class DemoProfileMonoInstaller : MonoInstaller
	{
		[Inject] private IProductInfo productInfo;
		[Inject] private DemoManager demoManager;
		[Inject] private ProductEnvironmentSettings envSettings;

		public override void InstallBindings()
		{
            demoManager.UserHasSubscribedDemo = true;
            demoManager.UserHasCompletedDemo = false;

            Container.BindInstance(new Profile() { Nickname = "Demo" });
		}
	}
}
