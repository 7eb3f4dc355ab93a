/*
 * Drives a launcher menu where a product, an account-services mode and debug options are picked
 * before the app starts. Start clears whatever a previous launch left, fills the product list and
 * dropdowns, and hooks up buttons and toggles whose handlers write into fields and demoSettings.
 * Launching copies that state into the static Zenject container as bound instances and loads the
 * chosen mode's start scene behind a transition. The next Start or application quit unbinds those
 * instances again. The buttons that erase saved data ask for confirmation through the user dialog
 * installed in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Installers;
using TalreLin.AccountServices.ExplorationMode;
using TalreLin.AccountServices.UserDialog;
using TalreLin.AccountServices.UserDialog.Choice;
using TalreLin.Accessibility;
using TalreLin.School.App.Installers;
using TalreLin.School.Demo;
using TalreLin.Transitions;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using Dropdown = UnityEngine.UI.Dropdown;
using static TalreLin.AccountServices.Installers.BackendScriptableInstaller;

namespace TalreLin.School.Products.Menu
{
	public class ProductMenuController : MonoBehaviour
	{
		[SerializeField] private ProductBundle productBundle;
		[SerializeField] private ProductViewer productViewer;
		[SerializeField] private Button launchButton;
		[SerializeField] private ScrollRect settingScrollRect;
		
		[Header("Backend")]
		[SerializeField] List<AccountServicesScriptableInstaller> accountServices;
		[SerializeField] Dropdown loginAccessDropdown;
		[SerializeField] Toggle stubBackendToggle;
		[SerializeField] Toggle debugResumeSynchronizationToggle;
		[SerializeField] [Header("Browser Settings")] Dropdown iosBrowserDropdown;
		[SerializeField] Dropdown androidBrowserDropdown;

		[Header("Options")]
		[SerializeField, Inject(Optional = true)] private ScriptableSceneTransitioner transitioner;

		[Header("Save")] [SerializeField] private Button cleanAllButton;
		[SerializeField] private Button cleanOneButton;
		[SerializeField] private Toggle freshLaunch;
		
		
		[Header("Demo")]
		[SerializeField] private Toggle demoToggle;
		[SerializeField] private Button setAccountButton;
		[SerializeField] private Text accountIDField;
		[SerializeField] private DemoManagerInstaller.Settings demoSettings;
		
		[Header("Accessibility")]
		[SerializeField] private Toggle useStubAccessibilityToggle;
		[SerializeField] private Toggle enableAccessibilityToggle;
		[SerializeField] private Toggle enableAccessibilityReaderToggle;
		/// <summary>
		/// Set once the user touches either accessibility toggle. LaunchProduct passes its negation
		/// as saveEnabledState, so a manual change is not stored as the saved state.
		/// </summary>
		private bool overridePlayerPref = false;

		
		[Header("Exploration")]
		[SerializeField] private Toggle useStubExplorationModeToggle;
		[SerializeField] private Toggle enableExplorationModeToggle;
		
		[Header("User Dialog")]
		[SerializeField] private UserDialogManager userDialog;
		
		[Header("Development")]
		[SerializeField] private UniumComponent unium;
		
		/// <summary>
		/// These start as Unset. The dropdown setup selects a default entry without notifying, so
		/// these fields change only once the user picks an entry.
		/// </summary>
		private IOSBrowserOverrideSettings iosBrowserSettings = IOSBrowserOverrideSettings.Unset;
		private AndroidBrowserOverrideSettings androidBrowserSettings = AndroidBrowserOverrideSettings.Unset;

		/// <summary>
		/// Dropdown entries are appended in the same order as accountServices, so the selected
		/// index picks the matching installer, provided the dropdown starts with no options of its
		/// own.
		/// </summary>
		private AccountServicesScriptableInstaller AccountServicesModeInstaller => accountServices[loginAccessDropdown.value];

		private void Awake()
		{
			settingScrollRect.horizontalNormalizedPosition = 0;
			// Installed in Awake so the dialog system exists before any handler wired in Start can
			// request a choice. LaunchProduct uninstalls it.
			InstallUserDialogSystem();
		}

		void Start()
		{
			// Runs first so that bindings and the project context from an earlier launch are gone
			// before a new launch binds them again.
			CleanProductContext();
			InitializeProductViewer();
			InitializeLoginAccessModeDropdown();
			InitializeBrowserSettingsDropdown();
			InitializeAccessibilitySettingsDropdown();
			AddListeners();

			// Keeps the Unium object alive through the scene load done by LaunchProduct.
			DontDestroyOnLoad(unium.gameObject);
		}

		private void InitializeProductViewer()
		{
			productViewer.Initialize(productBundle);
		}
		
		private void InitializeLoginAccessModeDropdown()
		{
			foreach (var mode in accountServices)
			{
				// For example, a mode named TeacherLoginInstaller is listed as Teacher.
				loginAccessDropdown.options.Add(new Dropdown.OptionData(mode.LoginAccessMode.name
					.Replace("Login", "")
					.Replace("Installer", "")));
			}

			loginAccessDropdown.SetValueWithoutNotify(0);
			loginAccessDropdown.RefreshShownValue();
		}

		private void InitializeAccessibilitySettingsDropdown()
		{
			// GetInt returns the default 0 when the key is missing, so the result is simply
			// whether the stored state equals 1. A stored 1 turns the toggle on, and a missing key
			// or any other value turns it off, whatever the inspector set.
			enableAccessibilityToggle.isOn = (enableAccessibilityToggle.isOn || UnityEngine.PlayerPrefs.HasKey("UAP_Enabled_State")) &&
			                                 UnityEngine.PlayerPrefs.GetInt("UAP_Enabled_State", 0) == 1;
			enableAccessibilityReaderToggle.isOn = enableAccessibilityToggle.isOn;
		}

		private void InitializeBrowserSettingsDropdown()
		{
			// Entries are enum names in declaration order, and the listener casts the index back
			// to the enum. This matches only while the enum values run 0, 1, 2 without gaps.
			iosBrowserDropdown.AddOptions(System.Enum.GetNames(typeof(IOSBrowserOverrideSettings)).ToList());

			iosBrowserDropdown.onValueChanged.AddListener(value =>
			{
				iosBrowserSettings = (IOSBrowserOverrideSettings) value;
			});

			iosBrowserDropdown.SetValueWithoutNotify((int) IOSBrowserOverrideSettings.SafariViewController);
			iosBrowserDropdown.RefreshShownValue();

			androidBrowserDropdown.AddOptions(System.Enum.GetNames(typeof(AndroidBrowserOverrideSettings)).ToList());

			androidBrowserDropdown.onValueChanged.AddListener(value =>
			{
				androidBrowserSettings = (AndroidBrowserOverrideSettings) value;
			});

			androidBrowserDropdown.SetValueWithoutNotify((int) AndroidBrowserOverrideSettings.AuthTab);
			androidBrowserDropdown.RefreshShownValue();
		}

		void AddListeners()
		{
			launchButton.onClick.AddListener(OnLaunchClicked);
			demoToggle.onValueChanged.AddListener(OnDemoValueChanged);
			setAccountButton.onClick.AddListener(OnSetAccountClick);
			cleanAllButton.onClick.AddListener(OnCleanAllProductsClick);
			cleanOneButton.onClick.AddListener(OnCleanOneProductsClick);
			useStubAccessibilityToggle.onValueChanged.AddListener(OnUseAccessibilityValueChanged);
			enableAccessibilityToggle.onValueChanged.AddListener(OnEnableAccessibilityValueChanged);
		}

		private void OnUseAccessibilityValueChanged(bool value)
		{
			overridePlayerPref = true;		//we do not want to store the state
			
			enableAccessibilityReaderToggle.interactable = !value;
			enableAccessibilityToggle.interactable = !value;
			if(value)		//we want to disable the toggles
			{				//while also ensuring their state are off
				enableAccessibilityReaderToggle.isOn = false;
				enableAccessibilityToggle.isOn = false;
			}
		}
        
		private void OnEnableAccessibilityValueChanged(bool value)
		{
			overridePlayerPref = true; // If the user is trying to change the Player Prefs, we want to keep it at the value in the settings
		}

		void OnLaunchClicked()
		{
			// The viewer calls LaunchProduct with the first product picked while it is visible.
			productViewer.DoWithSelected("Launch " + AccountServicesModeInstaller.LoginAccessMode.name,
				LaunchProduct);
		}

		private async void LaunchProduct(Product product)
		{
			// Detaches the viewer's buttons, the dialog system and the dropdown listeners before
			// leaving this scene.
			productViewer.Dispose();
			UninstallUserDialogSystem();
			iosBrowserDropdown.onValueChanged.RemoveAllListeners();
			androidBrowserDropdown.onValueChanged.RemoveAllListeners();

			// These bindings go into StaticContext, which outlives this scene, so installers in
			// the next scene can resolve these settings. UnbindProductContext removes each of
			// these types again.
			StaticContext.Container.BindInstance(new ProfileOnlineManagerInstaller.DebugSettings
			{
				debug = debugResumeSynchronizationToggle.isOn
			});
			StaticContext.Container.BindInstance(new DataStorageInitializer.Settings
			{
				cleanSave = freshLaunch.isOn
			});
			
			StaticContext.Container.BindInstance(product);
			StaticContext.Container.BindInstance(demoSettings);
			StaticContext.Container.BindInstance(AccountServicesModeInstaller);
			StaticContext.Container.BindInstance(androidBrowserSettings);
			StaticContext.Container.BindInstance(iosBrowserSettings);
			StaticContext.Container.BindInstance(new Settings{useStubs = stubBackendToggle.isOn});
			StaticContext.Container.BindInstance(new ExplorationModeScriptableInstaller.Settings {enabled = enableExplorationModeToggle.isOn, stub = useStubExplorationModeToggle.isOn});
			StaticContext.Container.BindInstance(new AccessibilityInstaller.Settings
			{
				useStub = useStubAccessibilityToggle.isOn,
				isEnabled = enableAccessibilityToggle .interactable && enableAccessibilityToggle .isOn,
				isReaderEnabled = enableAccessibilityReaderToggle .interactable && enableAccessibilityReaderToggle.isOn,
				saveEnabledState = !overridePlayerPref
			});

			var uapManager = FindObjectOfType<UAP_AccessibilityManager>();
			if (uapManager != null)
			{
				Destroy(uapManager.gameObject);
			}

			// The intro transition finishes before the start scene loads, and the outro plays
			// after loading completes.
			await transitioner.Intro();
			await SceneManager.LoadSceneAsync(AccountServicesModeInstaller.StartScene);
			await transitioner.Outro();
		}

		/// <summary>
		/// Clears the product bindings and project context when the application quits.
		/// </summary>
		private void OnApplicationQuit()
		{
			Application.quitting -= OnApplicationQuit;
			CleanProductContext();
		}
		
		/// <summary>
		/// Destroying the ProjectContext discards the project-wide container and its objects built
		/// during the previous launch.
		/// </summary>
		private void CleanProductContext()
		{
			UnbindProductContext();

			if (ProjectContext.HasInstance)
			{
				Destroy(ProjectContext.Instance.gameObject);
			}
		}

		private void UnbindProductContext()
		{
			// Each type is unbound only if it is bound, so this does nothing on a first run when
			// nothing has been launched yet.
			var container = StaticContext.Container;
			if (container.HasBinding<Product>())
			{
				container.Unbind<Product>();
			}
			
			if (container.HasBinding<DataStorageInitializer.Settings>())
			{
				container.Unbind<DataStorageInitializer.Settings>();
			}

			if (container.HasBinding<DemoManagerInstaller.Settings>())
			{
				container.Unbind<DemoManagerInstaller.Settings>();
			}
			
			if (container.HasBinding<AccountServicesScriptableInstaller>())
			{
				container.Unbind<AccountServicesScriptableInstaller>();
			}

			// Settings here is BackendScriptableInstaller.Settings, brought in by the static
			// using.
			if (container.HasBinding<Settings>())
			{
				container.Unbind<Settings>();
			}
			if (container.HasBinding<IOSBrowserOverrideSettings>())
			{
				container.Unbind<IOSBrowserOverrideSettings>();
			}
			if (container.HasBinding<AndroidBrowserOverrideSettings>())
			{
				container.Unbind<AndroidBrowserOverrideSettings>();
			}
			if (container.HasBinding<ProfileOnlineManagerInstaller.DebugSettings>())
			{
				container.Unbind<ProfileOnlineManagerInstaller.DebugSettings>();
			}

			if (StaticContext.Container.HasBinding<AccessibilityInstaller.Settings>())
			{
				StaticContext.Container.Unbind<AccessibilityInstaller.Settings>();
			}

			if (container.HasBinding<ExplorationModeScriptableInstaller.Settings>())
			{
				container.Unbind<ExplorationModeScriptableInstaller.Settings>();
			}
		}

		/// <summary>
		/// The demo handlers only edit demoSettings, which LaunchProduct binds for the next scene.
		/// </summary>
		public void OnDemoValueChanged(bool value)
		{
			demoSettings.isDemoMode = value;
		}

		/// <summary>
		/// Each click marks the custom account ID as used and overwrites it with the field's
		/// current text.
		/// </summary>
		public void OnSetAccountClick()
		{
			demoSettings.useCustomAccountID = true;
			demoSettings.customAccountID = accountIDField.text;
		}

		public void OnCleanAllProductsClick()
		{
			var title = "Are you sure?";
			var body = "This will erase all saved data for all products";

			// Data is erased only on a Yes answer. AddTo ties the subscription to this component,
			// so it is disposed when the component is destroyed.
			userDialog.RequestChoice(title, body, "Yes", "No")
				.Subscribe(choice =>
				{
					if (choice)
					{
						foreach (var product in productBundle.Products)
						{
							ProductFilesDataStorage.CleanProductStorage(product);
						}
					}
				}).AddTo(this);
		}

		public void OnCleanOneProductsClick()
		{
			productViewer.Title = "Select product to clean";
			productViewer.SetVisible(true);
			// These handlers stay attached until the viewer is hidden, so several products can be
			// picked and cleaned in one visit, each after its own confirmation.
			productViewer.onProductSelected += OnProductSelected;
			productViewer.OnVisibleChange += OnVisibleChange;
			return;

			void OnVisibleChange(valrovia.ViewSystem.IView obj)
			{
				if (obj.Visible) {return;}
				
				productViewer.onProductSelected -= OnProductSelected;
				productViewer.OnVisibleChange -= OnVisibleChange;
			}

			void OnProductSelected(Product product)
			{
				var title = "Are you sure?";
				var body = $"This will erase all saved data for {product}";

				userDialog.RequestChoice(title, body, "Yes", "No")
					.Subscribe(choice =>
					{
						if (!choice) {return;}
						
						ProductFilesDataStorage.CleanProductStorage(product);
					}).AddTo(this);
			}
		}
		
		private void InstallUserDialogSystem()
		{
			UserDialogSystemInstaller.Install(StaticContext.Container, userDialog);
		}

		private void UninstallUserDialogSystem()
		{
			UserDialogSystemInstaller.Uninstall(StaticContext.Container);
		}
	}
}
