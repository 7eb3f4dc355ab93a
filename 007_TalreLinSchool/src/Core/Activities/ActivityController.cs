/*
 * Runs the lifecycle of a Unity activity scene. The non-generic base ticks an action manager every
 * frame and fires a one-time first-update hook. The generic subclass loads saved progression and a
 * CSV configuration on start, pushes config flags to the control panel, and saves and reports
 * progression when the component is disabled. Start leads to Load, which picks one config source
 * and parses it into the configs list before Initialize runs; time tracking then starts from the
 * progression's stored time. GetActivityName links these steps, because the progression key
 * depends on session status and on whether a fallback config was chosen.
 */
using TalreLin.AccountServices.Profiles;
using TalreLin.School.Backend;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Post.Activity;
using TalreLin.School.PostProcess;
using TalreLin.School.Products;
using TalreLin.School.Profiles;
using TalreLin.School.Utilities;
using TalreLin.School.Utilities.Touchables;
using TalreLin.Views.Audio;
using TalreLin.Views.ObjectViewer;
using m2m;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using VALROVIA.Core;
using Zenject;

namespace TalreLin.School.Core.Activities
{
    /// <summary>
    /// Base activity component; subclasses hook in through StartInternal, UpdateInternal,
    /// FirstUpdate and OnExitGameApp rather than through Unity messages directly.
    /// </summary>
    public class ActivityController : MonoBehaviour
    {
        [SerializeField]
        [FormerlySerializedAs("m_AppName")]
        protected string activityName = "";

        [FormerlySerializedAs("m_Type")]
        [SerializeField]
        protected ActivityType activityType;

        public string ActivityName => activityName;

        public ActivityType Type => activityType;

        /// <summary>
        /// Created with the component and started in Awake, so it is already running before the
        /// first Update ticks it.
        /// </summary>
        protected readonly ActionMgr actionManager = new ActionMgr();

        /// <summary>
        /// Cleared in Start, so FirstUpdate fires on the first frame after each Start.
        /// </summary>
        protected bool firstUp = false;

        protected virtual void Awake()
        {
            actionManager.Start();
        }

        protected virtual void Start()
        {
            firstUp = false;
            StartInternal();
        }

        protected virtual void StartInternal() { }

        protected virtual void Update()
        {
            // Actions are ticked before UpdateInternal, so per-frame subclass logic sees this
            // frame's action results.
            actionManager.Update();
            UpdateInternal();
        }

        protected virtual void UpdateInternal()
        {
            if (!firstUp)
            {
                firstUp = true;
                FirstUpdate();
            }
        }

        protected virtual void FirstUpdate()
        {
        }

        /// <summary>
        /// Returns null here; the generic subclass overrides it to return a fresh C.
        /// </summary>
        public virtual IConfig GetDefaultConfig()
        {
            return null;
        }

        protected virtual void OnExitGameApp()
        {
        }

        /// <summary>
        /// Disabling or destroying the component triggers the exit hook, which is where subclasses
        /// save and report.
        /// </summary>
        private void OnDisable() { OnExitGameApp(); }
    }

    /// <summary>
    /// P is the saved progression type and C the config row type; both need a parameterless
    /// constructor so fallbacks and defaults can be created.
    /// </summary>
    public abstract class ActivityController<P, C> : ActivityController, IStateable<P>, IConfigurable<C> where P : ActivityProgression, new() where C : ActivityConfig, new()
    {

        [SerializeField]
        [InjectOptional]
        protected P progression;
        
        [Inject] private TouchableRaycasterManager touchableRaycasterManager;
        [Inject] private Ralvania.Profiles.IProfile profile;
        [Inject] private ProgressionStatusManager progressionManager;
        [Inject] private TalreLin.School.Reports.ActivityReportManager activityReportManager;
        [Inject] private TalreLin.School.Core.Configs.ConfigManager configManager;
        [Inject] private TalreLin.AccountServices.TeacherAccess.TeacherMode teacherMode;
        [Inject] private TalreLin.School.Core.Configs.ConfigBypasser configBypasser;
        [Inject] private TalreLin.School.Hub.HubManagerInfo hubManagerInfo;
        [Inject] private PedagogyManager.Settings pedagogyManagerSettings;
        [Inject] protected PedagogyManager pedagogyManager;
        [Inject] private TalreLin.AccountServices.AppVersion.AppVersionManager appVersionManager;
        [Inject] protected Core.Progression.StatusManager statusManager;
        [Inject] protected IInstantiator instantiator;
        [Inject] private IProductInfo product;

        [InjectOptional] protected Core.Menus.ControlPanel.ControlPanelManager controlPanelManager;
        protected readonly char[] separators = { '/', '|', '#' };

        [SerializeField]
        protected int m_NextStep;

        [SerializeField]
        protected TextAsset m_DefaultConfig;

        [SerializeField]
        protected TextAsset m_WIPConfig;

        [SerializeField]
        protected TimeTracker timeTracker;
        /// <summary>
        /// Seconds of play carried over from the saved progression; GetState adds the tracker's
        /// elapsed time to this value.
        /// </summary>
        protected float timeAccumulated = 0;

        /// <summary>
        /// Set whenever Load falls back to a bypass, WIP or default config; it switches
        /// GetActivityName to the _Default key.
        /// </summary>
        protected bool isDefaultConfig = false;
        private bool showConfigName = false;
        /// <summary>
        /// Remembers whether the n key was held on the last frame, so holding it down toggles the
        /// overlay only once.
        /// </summary>
        private bool showConfigKeyIsDown = false;
        /// <summary>
        /// All rows parsed from the chosen CSV; each ConfigFromString call replaces the whole list.
        /// </summary>
        protected List<C> configs = new List<C>();
        protected bool trackInfo = true;

        protected override void StartInternal()
        {
            touchableRaycasterManager.InitializeRaycasters("IgnoreTouch", "Packer", "Avoidance", "Nums", "Born", "SushiMerger", "Sushi");
            // Load must run before InitializeTimeTracking, because that method reads
            // progression.time from the state Load sets.
            Load();
            InitializeTimeTracking();
            // Enables the GUILayout pass only for debug profiles; OnGUI draws with GUI.Box.
            useGUILayout = profile != null && profile.IsDebugProfile();
        }

        protected void InitializeTimeTracking()
        {
            if (timeTracker == null) timeTracker = gameObject.AddComponent<TimeTracker>();
            timeAccumulated = progression.time;
        }


        public override IConfig GetDefaultConfig()
        {
            return new C();
        }

        protected P LoadProgression()
        {
            // Looks up saved progression under the current activity name. A missing entry, or one
            // of another type (the as cast gives null), yields a fresh P, so the result is never
            // null.
            P p = default(P);
            var progressionName = GetActivityName();

            if (progressionManager.HasProgression(progressionName))
            {
                p = progressionManager.GetProgression(progressionName) as P;
            }

            return p ?? new P();
        }



        /// <summary>
        /// Chooses one config source in priority order: a bypass file, then the WIP asset while the
        /// hub scene has not been started, then a stored config for the slug, then the default
        /// asset. If none applies, configs stays as it was and Initialize is not called.
        /// </summary>
        protected virtual void Load()
        {
            string appSlug = GetActivityName();
            SetState(LoadProgression());

            if (configBypasser.HasAConfigFile())
            {
                isDefaultConfig = true;
                // Progression is reloaded because isDefaultConfig now changes GetActivityName. For
                // example, an activity named Noom that is running with a status loads from
                // Noom_Default instead of from the activity's fully qualified name.
                SetState(LoadProgression());
                ConfigFromString(configBypasser.GetConfigTxt());
                Debug.Log("===> Using LDAuto config file!!");
                Debug.Log("===> " + activityName + " -> LDAuto config File");
                appSlug = activityName + "_LDAuto";
                configBypasser.ResetConfig();
            }
            else if (!hubManagerInfo.m_SceneHubHasBeenStarted && m_WIPConfig != null)
            {
                isDefaultConfig = true;
                SetState(LoadProgression());
                ConfigFromString(m_WIPConfig.text);

                Debug.Log("===> Using WIP config file!!");
                Debug.Log("===> " + activityName + " -> Load WIP config File");
                appSlug = activityName + "_WIP";
            }
            else if (configManager.IsPresent(appSlug))
            {
                // Only this branch leaves isDefaultConfig false, so progression stays under the
                // name used by the first SetState.
                ConfigFromString(configManager.LoadConfig(appSlug, false));
                Debug.Log("===> " + activityName + " -> Load File: " + appSlug);
            }
            else if (m_DefaultConfig != null)
            {
                isDefaultConfig = true;
                SetState(LoadProgression());
                ConfigFromString(m_DefaultConfig.text);
                // The slug already ends with Default when a status exists but no activity is
                // running. Otherwise it was a real slug with no stored config, and that case is
                // logged as an error.
                if (appSlug.EndsWith("Default"))
                {
                    Debug.Log("===> " + activityName + " -> Load File: " + appSlug);
                }
                else
                {
                    Debug.LogError("===> " + activityName + " -> Load File: " + appSlug + " NOT FOUND.  Load Default");
                    Debug.Log("===> " + activityName + " -> Load File: " + appSlug + " NOT FOUND.  Load Default");
                }
                // From here the rewritten slug is used only in the closing log line.
                appSlug = activityName + "_Default";
            }
            Debug.Log("===> Initializing activity. AppName: " + activityName + ", Config: " + appSlug);
        }


        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// The CSV is cleaned and parsed into C rows before Initialize runs, so subclasses can read
        /// configs inside Initialize.
        /// </summary>
        protected virtual void ConfigFromString(string configString)
        {
            // Clean format
            string cleanConfigString = AppUtils.CleanCSVFile(configString);

            // Extract config from string
            configs = AppUtils.CSVToConfig<C>(cleanConfigString);

            Initialize();
        }

        /// <summary>
        /// Pushes config flags to the control panel and may switch some flags off in the passed
        /// config itself, so callers see the adjusted values. Nothing happens when no control panel
        /// manager was injected.
        /// </summary>
        public virtual void ComputeConfig(C config)
        {
            if (controlPanelManager != null)
            {
                controlPanelManager.GetControlPanel("Tools").gameObject.SetActive(config.ControlTool);

                // Input mode is forced off when the scene has no pipe input controller.
                if (FindObjectOfType<Menus.ControlPanel.ControlPanelInputPipeController>() == null)
                    config.ControlInputMode = false;


                int n = 0;
                if (statusManager.Status.InSession && pedagogyManager != null)
                {
                    n = pedagogyManager.GetPedagogyForChapter(statusManager.Status.LaunchedSession.Theme.Chapter.GetHumanIndex()).max;
                    // For example, a chapter max of 10 turns input mode off and hides CentiBox,
                    // while 11 keeps both. The tool start style is set only when the max exceeds
                    // the pipe threshold.
                    if (n <= 10)
                    {
                        config.ControlInputMode = false;
                        Menus.ControlPanel.View.ControlPanelItemView boxField = controlPanelManager.GetControlPanelItem<Menus.ControlPanel.View.ControlPanelItemView>("CentiBox");
                        if (boxField != null)
                        {
                            boxField.gameObject.SetActive(false);
                        }
                    }
                    controlPanelManager.GetComponent<Menus.ControlPanel.ControlPanelInputController>().SetMaxValue(n);
                    if (n > pedagogyManagerSettings.pipeStartInputToolThreshold)
                    {
                        controlPanelManager.GetComponent<Menus.ControlPanel.ControlPanelInputController>().SetInputToolStartStyle(pedagogyManagerSettings.pipeDefaultTool);
                    }
                }
                if (!statusManager.Status.InSession && pedagogyManager != null)
                {
                    n = pedagogyManager.GetMaxNumberForAllYear();
                    // Outside a session the whole-year maximum is used, and any non-positive value
                    // falls back to 100.
                    if (n <= 0)
                        n = 100;
                    controlPanelManager.GetComponent<Menus.ControlPanel.ControlPanelInputController>().SetMaxValue(n);
                    if (pedagogyManagerSettings.startWithInputToolWrite)
                    {
                        controlPanelManager.GetComponent<Menus.ControlPanel.ControlPanelInputController>().SetInputToolStartStyle(pedagogyManagerSettings.pipeDefaultTool);
                    }
                }

                // Help is offered only in teacher mode.
                if (!teacherMode.Active)
                    config.ControlHelp = false;

                controlPanelManager.GetControlPanelItem<Menus.ControlPanel.View.ControlPanelToggleGroupItemView>("Input").SetVisible(config.ControlInputMode);
                controlPanelManager.GetControlPanelItem<Menus.ControlPanel.View.ControlPanelItemView>("Rubber").SetVisible(config.Eraser);
                controlPanelManager.GetControlPanelItem<Menus.ControlPanel.View.ControlPanelItemView>("Help").SetVisible(config.ControlHelp);
                controlPanelManager.GetControlPanelItem<Menus.ControlPanel.View.ControlPanelItemView>("HelpTools").SetVisible(config.ControlHelp);
                // The Options panel stays visible if either help or input mode survived the checks
                // above.
                controlPanelManager.GetControlPanel("Options").gameObject.SetActive(config.ControlHelp || config.ControlInputMode);
            }
        }

        public virtual void NextConf() { }

        public virtual void PrecConf() { }


        protected virtual void SaveProgression()
        {
            SaveProgression(GetState());
        }

        /// <summary>
        /// Stores the state and writes it out immediately.
        /// </summary>
        protected virtual void SaveProgression(P progression)
        {
            progressionManager.SetProgression(progression);
            progressionManager.Save();
        }

        protected virtual void ReportProgression(P progression)
        {
            if (Reportable == false) return;
            Core.Progression.StatusInfo status = statusManager.Status;

            // Time is rounded up to whole seconds, so 12.1 seconds is reported as 13.
            var report = new VALROVIA.Backend.UserBackend.ActivityReport(
                profile.Id,
                product.Name,
                activityName,
                status.CurrentActivity.ConfigurationName,
                status.LaunchedSession.Name,
                appVersionManager.CurrentVersion.Value.Major,
                true,
                Mathf.CeilToInt(progression.time),
                DateTime.Now,
                progression.stars,
                BuildEnv.instance.GetBuildVersion(),
                null,
                null);

            // Subclasses can fill extra fields before publishing; the report is passed by ref, so
            // a subclass may also replace it.
            InformReport(ref report, progression);
            activityReportManager.Publish(report);
        }

        /// <summary>
        /// True only for an online profile inside both an activity and a session; a null anywhere
        /// along the status chain gives false.
        /// </summary>
        private bool Reportable => profile != null && profile.IsOnline() && statusManager?.Status?.InActivity == true && statusManager.Status.InSession;

        protected virtual void InformReport(ref VALROVIA.Backend.UserBackend.ActivityReport activityReport, P state) { }

        /// <summary>
        /// With no status the plain name is returned. Inside an activity without a fallback config,
        /// the activity's fully qualified name is returned. Otherwise, for example, Noom becomes
        /// Noom_Default.
        /// </summary>
        protected string GetActivityName()
        {
            var name = activityName;
            if (statusManager?.Status == null) return name;
            if (statusManager.Status.InActivity == true && isDefaultConfig == false)
                return statusManager.Status.CurrentActivity.FullyQualifiedName();

            return activityName + "_Default";
        }

        protected override void OnExitGameApp()
        {
            base.OnExitGameApp();
            // GetState mutates and returns the progression field, so this reference and the object
            // that SaveProgression saves are the same instance.
            P progression = GetState();

            SaveProgression();
            this.ReportProgression(progression);

            Debug.Log("===> exiting activity");
        }

        protected virtual void TrackError()
        {
        }

        public virtual void Configure(C config)
        {
            ComputeConfig(config);
        }

        public void SetState(P progression)
        {
            this.progression = progression;
        }

        /// <summary>
        /// Stamps the current key and total time onto the stored progression and returns that same
        /// instance; for example, 30 saved seconds plus 12.5 tracked seconds gives 42.5.
        /// </summary>
        public virtual P GetState()
        {
            progression.name = GetActivityName();
            progression.time = timeAccumulated + (float)timeTracker.Elapsed.TotalSeconds;

            return progression;
        }

        protected override void UpdateInternal()
        {
            base.UpdateInternal();
            // Toggles only on the frame the key goes down, not on every frame it stays held.
            if (Input.GetKey("n"))
            {
                if (!showConfigKeyIsDown) showConfigName = !showConfigName;
                showConfigKeyIsDown = true;
            }
            else showConfigKeyIsDown = false;
        }

        void OnGUI()
        {
            // The overlay is shown when toggled on with the n key, or always for a debug profile.
            if (!showConfigName)
            {
                if (profile == null || profile.IsDebugProfile() == false)
                    return;
            }

            string version = BuildEnv.instance.GetFullVersionNumber();
            // Anchored to the bottom-right corner of the screen, 300 by 70 pixels.
            Rect position = new Rect(Screen.width - 300, Screen.height - 70, 300, 70);
            string text = version + "\n " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "\n " + GetActivityName() + "\n";

            GUI.Box(position, text);
        }
    }
}
