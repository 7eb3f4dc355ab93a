/*
 * Wraps the static UAP_AccessibilityManager API together with one scene instance, applying startup
 * settings once in the constructor. Enabled, active, reader and speech-rate values go through the
 * static API and are therefore shared by every wrapper. Only UseStub and IsTouchBlockerEnabled are
 * stored as captured values.
 */
using Zenject;

namespace TalreLin.Accessibility
{
	public class AccessibilityManager
	{
		public UAP_AccessibilityManager Manager { get; }

		public bool UseStub { get; }

		public bool IsEnabled => UAP_AccessibilityManager.IsEnabled();

		public bool IsActived => UAP_AccessibilityManager.IsActive();

		public bool IsTouchBlockerEnabled { get; }

		public bool IsReaderEnabled
		{
			get
			{
				return UAP_AccessibilityManager.IsReaderEnabled;
			}

			set
			{
				UAP_AccessibilityManager.IsReaderEnabled = value;
			}
		}

		public int SpeechRate
		{
			get
			{
				return UAP_AccessibilityManager.GetSpeechRate();
			}

			set
			{
				UAP_AccessibilityManager.SetSpeechRate(value);
			}
		}


		public AccessibilityManager(UAP_AccessibilityManager manager, bool useStub, bool isEnabled, bool isReaderEnabled, bool isTouchBlockerEnabled = false, bool saveEnabledState = false)
		{
			// ReInitialize runs before any static or instance setting is written, so the values
			// assigned below apply on top of it.
			UAP_AccessibilityManager.ReInitialize();
			Manager = manager;
			UseStub = useStub;
			IsReaderEnabled = isReaderEnabled;
			IsTouchBlockerEnabled = isTouchBlockerEnabled;

			UAP_AccessibilityManager.UseStub = useStub;
			Manager.m_SaveEnabledState = saveEnabledState;
			
			// In stub mode the instance's GameObject is deactivated and the editor override, touch
			// blocker and default state are left unset.
			if (UseStub)
			{
				manager.gameObject.SetActive(false);
				return;
			}
			
			Manager.m_EditorOverride = false;
			Manager.IsTouchBlockerEnabled = IsTouchBlockerEnabled;
			Manager.m_DefaultState = isEnabled;
		}


		public void SetEnable(bool value)
		{
			// Skips the call when the current state already matches; otherwise it passes true as
			// the second argument to EnableAccessibility.
			if (UAP_AccessibilityManager.IsEnabled() == value) return;
			UAP_AccessibilityManager.EnableAccessibility(value, true);
		}

		public void SetReaderEnabled(bool value)
		{
			IsReaderEnabled = value;
		}
	}
}
