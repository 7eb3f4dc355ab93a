/*
 * Binds the ControlPanelSettings asset for the current activity into the Zenject container. The
 * asset is loaded through the product resource loader from the "ControlPanelSettings" folder.
 * Names are tried from most to least specific, and the lookup stops at the first asset found.
 */
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Products;
using System.IO;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Menus.ControlPanel
{
    public class ControlPanelSettingsInstaller : MonoInstaller
    {
        [Inject]
        private StatusManager statusManager;
        [Inject]
        private IProductResourceLoader resourceLoader;

        [SerializeField]
        private ControlPanelSettings controlPanelSettings;

        public override void InstallBindings()
        {
            // The loaded result replaces any asset assigned in the inspector, and it is bound even
            // when it is null.
            controlPanelSettings = LoadControlPanelSettings();
            Container.Bind<ControlPanelSettings>().FromInstance(controlPanelSettings);
        }

        ControlPanelSettings LoadControlPanelSettings()
        {
            ControlPanelSettings settings = null;
            // Without a current activity nothing is loaded, and null is bound.
            if (statusManager.Status.CurrentActivity == null)
            {
                return settings;
            }

            var name = statusManager.Status.CurrentActivity.FullyQualifiedName();
            settings = LoadSettings(name);

            // Example: chapter 2, theme 3, session 1 tries "Session_2_3_1", then "Theme_2_3", then
            // "Chapter_2". These come after the activity's fully qualified name and before its
            // plain Name, and the indices come from GetHumanIndex.
            if (statusManager.Status.InSession)
            {
                var chapterIndex = statusManager.Status.LaunchedSession.Theme.Chapter.GetHumanIndex();
                var themeIndex = statusManager.Status.LaunchedSession.Theme.GetHumanIndex();
                var sessionIndex = statusManager.Status.LaunchedSession.GetHumanIndex();

                if (settings == null)
                {
                    name = $"Session_{chapterIndex}_{themeIndex}_{sessionIndex}";
                    settings = LoadSettings(name);
                }

                if (settings == null)
                {
                    name = $"Theme_{chapterIndex}_{themeIndex}";
                    settings = LoadSettings(name);
                }

                if (settings == null)
                {
                    name = $"Chapter_{chapterIndex}";
                    settings = LoadSettings(name);
                }
            }

            // Last fallback, which is also reached when no session is running.
            if (settings == null)
            {
                name = statusManager.Status.CurrentActivity.Name;
                settings = LoadSettings(name);
            }

            return settings;
        }

        private ControlPanelSettings LoadSettings(string settingsName)
        {
            return resourceLoader.LoadProduct<ControlPanelSettings>(Path.Combine("ControlPanelSettings", settingsName), false);
        }
    }
}
