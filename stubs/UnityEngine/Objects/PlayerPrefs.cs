// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, persisted as JSON in EngineLoop.DataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(EngineLoop.DataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v is long or int ? System.Convert.ToInt32(v) : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each SetInt writes the file at once here. Unity keeps changes in memory until
            // PlayerPrefs.Save or until the application quits.
            Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        static void Write()
        {
            Directory.CreateDirectory(EngineLoop.DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }

        /// <summary>Forgets what is in memory; the next access reads the file in EngineLoop.DataPath.</summary>
        internal static void Reload() => values = null;
    }
}
