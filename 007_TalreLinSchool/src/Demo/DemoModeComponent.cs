/*
 * Mode component whose activity follows DemoManager.IsDemoMode and is re-evaluated through Refresh
 * each time the manager reports a demo change.
 */
using TalreLin.AccountServices.ModeComponents;
using Zenject;

namespace TalreLin.School.Demo
{
	public class DemoModeComponent : ModeComponent
	{
		[Inject] protected DemoManager demoManager;

		protected override bool ShouldBeActive()
		{
			return demoManager.IsDemoMode;
		}

		protected override void Start()
		{
			base.Start();
			demoManager.OnDemoModeChanged += OnDemoModeChanged;
		}

		private void OnDestroy()
		{
			// Unsubscribing keeps the manager's event from calling Refresh on a destroyed
			// component.
			demoManager.OnDemoModeChanged -= OnDemoModeChanged;
		}

		private void OnDemoModeChanged(bool _value)
		{
			Refresh();
		}
	}
}
