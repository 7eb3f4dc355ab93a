/*
 * Serializable pair of a scene asset and its name; only the name is read here, and the implicit
 * conversion lets a SceneField stand wherever a scene-name string is expected.
 */
using UnityEngine;

namespace VALROVIA.ScreenOrientationManagement
{
    [System.Serializable]
    public class SceneField
    {
        [SerializeField]
        private Object sceneAsset;

        [SerializeField]
        private string sceneName = "";

        public string SceneName
        {
            get { return sceneName; }
        }

        // makes it work with the existing Unity methods (LoadLevel/LoadScene)
        public static implicit operator string(SceneField sceneField)
        {
            return sceneField.SceneName;
        }
    }
}
