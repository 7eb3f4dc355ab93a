/*
 * Stays active for subscribed users of a demo product even after they complete the demo, unlike
 * the base IsDemoMode check.
 */
using TalreLin.AccountServices.ModeComponents;
using Zenject;

namespace TalreLin.School.Demo
{
	public class DemoModeSubscriptionComponent : DemoModeComponent
	{
		protected override bool ShouldBeActive()
		{
			return demoManager.ProductHasDemo && demoManager.UserHasSubscribedDemo;
		}
	}
}
