/*
 * Asset holding a default orientation setting and a list of per-scene settings.
 * ApplySettingsForScene picks the entry for a scene by name, or the default when none matches. It
 * then writes that entry's auto-rotation flags and orientation to Unity's Screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VALROVIA.ScreenOrientationManagement
{
    [CreateAssetMenu(fileName = "ScreenOrientationSettings", menuName = "TalreLin/School/ScreenOrientationSettings", order = 0)]
    public class ScreenOrientationSettings : ScriptableObject
    {
        [System.Serializable]
        public class SceneScreenOrientation
        {
            public SceneField scene;
            public ScreenOrientationSetting setting;
        }

        [System.Serializable]
        public class ScreenOrientationSetting
        {
            public ScreenOrientation orientation;

            [Header("AutoRotation accepted values")] public bool autoRotateToLandscapeLeft;
            public bool autoRotateToLandscapeRight;
            public bool autoRotateToPortrait = false;
            public bool autoRotateToPortraitUpsideDown = false;
        }
        [SerializeField] private ScreenOrientationSetting defaultSettings;

        [SerializeField] private List<SceneScreenOrientation> sceneSettings;

        public void ApplySettingsForScene(string sceneName)
        {
            // SceneField converts implicitly to string, so this compares scene names; with
            // duplicate names the first entry in the list wins.
            var settingsForScene = sceneSettings.FirstOrDefault(s => s.scene == sceneName);
            ApplySettings(settingsForScene != null ? settingsForScene.setting : defaultSettings);
        }

        private static void ApplySettings(ScreenOrientationSetting settings)
        {
            Screen.autorotateToPortrait = settings.autoRotateToPortrait;
            Screen.autorotateToPortraitUpsideDown = settings.autoRotateToPortraitUpsideDown;
            Screen.autorotateToLandscapeLeft = settings.autoRotateToLandscapeLeft;
            Screen.autorotateToLandscapeRight = settings.autoRotateToLandscapeRight;
            // Orientation is written after the flags, so when it is AutoRotation the allowed
            // directions are already set.
            Screen.orientation = settings.orientation;
        }
    }
}
