/*
 * Builds one AccessibilityManager from the inspector Settings and the referenced
 * UAP_AccessibilityManager, then binds that single instance in the Zenject container so other
 * components can inject it.
 */
using Zenject;
using UnityEngine;

namespace TalreLin.Accessibility
{
	public class AccessibilityInstaller : MonoInstaller
	{
		[Inject(Optional=true)]
		[SerializeField]
		private Settings settings;
		[SerializeField]
		private UAP_AccessibilityManager manager;
		
		[System.Serializable]
		public class Settings
		{
			public bool useStub;
			public bool isEnabled;
			public bool isReaderEnabled;
			public bool isTouchBlockerEnabled;
			public bool saveEnabledState;
		}

		public override void InstallBindings()
		{
			// Each Settings flag maps by position onto a constructor argument, so the settings are
			// applied while the bindings are installed.
			Container.BindInstance(new AccessibilityManager(manager, settings.useStub, settings.isEnabled, settings.isReaderEnabled, settings.isTouchBlockerEnabled, settings.saveEnabledState));
		}
	}
}
