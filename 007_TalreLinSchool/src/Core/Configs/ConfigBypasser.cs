using UnityEngine;

namespace TalreLin.School.Core.Configs
{
    /// <summary>
    /// A config file (a resource path to CSV text) that the next activity loads instead of its own,
    /// once: the activity resets it after use.
    /// </summary>
    public class ConfigBypasser
    {
        string configFile;

        public void SetConfigFile(string path)
        {
            configFile = path;
        }

        public bool HasAConfigFile()
        {
            return !string.IsNullOrEmpty(configFile);
        }

        public string GetConfigTxt()
        {
            return Resources.Load<TextAsset>(configFile).text;
        }

        public void ResetConfig()
        {
            configFile = null;
        }
    }
}
