/*
 * When a progression generator finishes, builds one activity report per generated activity and
 * publishes them together through ActivityReportManager. This happens only in a dev environment
 * with the toggle on and an online profile. The handler is attached in Start and detached in
 * OnDestroy, so progressionGenerator must be assigned in the inspector before Start runs.
 */
using System;
using System.Collections.Generic;
using TalreLin.AccountServices.AppVersion;
using TalreLin.AccountServices.Profiles;
using TalreLin.School.App.Installers;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Progression.Generator;
using TalreLin.School.Products;
using Ralvania.Profiles;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Reports
{
    public class ActivityReportGenerator : MonoBehaviour
    {
        [Inject]
        AppVersionManager appVersionManager;

        [Inject]
        EnvironmentSettings productEnvironmentSettings;

        [Inject]
        IProductInfo product;

        [Inject]
        IProfile profile;

        [Inject]
        private ActivityReportManager activityReportManager;

        [SerializeField]
        public ProgressionGenerator progressionGenerator;

        [SerializeField]
        public Toggle toggle;

        void Start()
        {
            progressionGenerator.onGenerationEnd += GenerateReports;
        }

        void OnDestroy()
        {
            progressionGenerator.onGenerationEnd -= GenerateReports;
        }

        /// <summary>
        /// stateList and activityList are paired by index, so activityList must have at least as
        /// many entries as stateList or indexing throws ArgumentOutOfRangeException.
        /// </summary>
        void GenerateReports(ProgressionGenerator progressionGenerator, List<ActivityProgression> stateList, List<Core.Curriculum.IActivityInfo> activityList)
        {
            if (!ShouldGenerateFakeReports)
                return;

            string profileId = profile.Id;
            // Capacity is preset because each progression entry yields exactly one report.
            var reportList = new List<VALROVIA.Backend.UserBackend.ActivityReport>(stateList.Count);

            for (int i = 0; i < stateList.Count; i++)
            {
                var p = stateList[i];
                var a = activityList[i];
                var s = a.Session;
                
                // Time is rounded up to whole units, so 12.1 becomes 13. Only the major part of
                // the app version is sent, and the timestamp is local time from DateTime.Now.
                var report = new VALROVIA.Backend.UserBackend.ActivityReport(
                        profileId,
                        product.Name,
                        a.Name,
                        a.ConfigurationName,
                        s.Name,
                        appVersionManager.CurrentVersion.Value.Major,
                        true,
                        Mathf.CeilToInt(p.time),
                        DateTime.Now,
                        p.stars,
                        BuildEnv.instance.GetBuildVersion()
                        );

                // specifics per activity type go here
                switch (p)
                {
                    case ActivityQuizProgression quiz:
                        {
                            report.errorsPerStep = quiz.errors.ToArray();
                            break;
                        }
                    case ActivitySandboxProgression sandbox:
                        {
                            report.achievements = sandbox.ToReducedMap();
                            break;
                        }
                }

                reportList.Add(report);
            }

            // Publish is called even when stateList is empty, with an empty list.
            activityReportManager.Publish(reportList);
        }

        bool ShouldGenerateFakeReports
        {
            get
            {
                // The && chain short-circuits, so the toggle and the profile's online state are
                // read only in a dev environment.
                return productEnvironmentSettings.isDev && toggle.isOn && profile.IsOnline();
            }
        }
    }
}
