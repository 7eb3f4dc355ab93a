/*
 * Maps an activity name to its config type and parses raw CSV into configs of a type known only at
 * runtime. GetConfigType first tests hard-coded name fragments, then falls back to matching
 * against cached ActivityConfig subclasses. CSVToConfig passes that type to the generic parser
 * through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VALROVIA.Core;

namespace TalreLin.School.Core.Activities
{
    public static class ActivityUtility
    {
        /// <summary>
        /// Filled by a scan on first use, then reused.
        /// </summary>
        private static Type[] gameConfigBaseTypes;
        private static Type[] GameConfigBaseTypes
            => gameConfigBaseTypes ?? (gameConfigBaseTypes = AppDomain.CurrentDomain.GetAllTypesExtending(typeof(ActivityConfig)));

        private static MethodInfo parseMethodInfo;
        private static MethodInfo ParseMethodInfo
            => parseMethodInfo ?? (parseMethodInfo = typeof(ActivityUtility).GetMethod("CSVToConfig", BindingFlags.NonPublic | BindingFlags.Static));

        public static Type GetConfigType(string activityName)
        {
            // Checks run in order and the first match wins, so a name containing both _MiniGame
            // and MultBox gets the quiz config.
            if (activityName.Contains("_ExternGame") || activityName.Contains("_MiniGame"))
                return typeof(ActivityQuizConfig);
            else if (activityName.Contains("Square100-2") || activityName.Contains("Square200"))
                return typeof(TalreLin.School.Activities.Square100_2_Sandbox.Square200SandboxConfig);
            else if (activityName.Contains("NoomV") || activityName.Contains("NoomH"))
                return typeof(TalreLin.School.Activities.NoomH_Sandbox.NoomSandboxConfig);
            else if (activityName.Contains("VendingMoney") && activityName.Contains("Sandbox"))
                return typeof(TalreLin.School.Activities.VendingMoney_Sandbox.VendingMoneySandboxConfig);
            else if (activityName.Contains("MultBox"))
                return typeof(TalreLin.School.Activities.MultBox_Sandbox.MultboxSandboxConfig);
            else if (activityName.Contains("NoomCarpet") && activityName.Contains("Sandbox"))
                return typeof(ActivitySandboxConfig);
            else if (activityName.Contains("MultGrid") && activityName.Contains("Sandbox"))
                return typeof(TalreLin.School.Activities.MultGrid_Sandbox.Script.MultGridNumberSandboxConfig);

            // Fallback: Gym_Foo_Quiz becomes fooquiz and matches the first type whose lowercased
            // name contains it. The result is null when no type matches.
            var cleanActivityName = activityName.Replace("Gym_", "").Replace("_Sandbox", "Sandbox").Replace("_Quiz", "Quiz").ToLower();
            return GameConfigBaseTypes.FirstOrDefault(t => t.Name.ToLower().Contains(cleanActivityName));
        }

        /// <summary>
        /// Binds the private generic wrapper to configType, because AppUtils.CSVToConfig needs a
        /// type argument. As this is an iterator, nothing is parsed until enumeration begins.
        /// </summary>
        public static IEnumerable<IConfig> CSVToConfig(Type configType, string rawConfig)
        {
            var parseMethod = ParseMethodInfo.MakeGenericMethod(configType);
            var result = parseMethod.Invoke(null, new object[] { rawConfig });
            var configs = result as System.Collections.IEnumerable;
            foreach (var config in configs)
                yield return config as IConfig;
        }

        /// <summary>
        /// Found by name through ParseMethodInfo, so renaming it breaks the reflection lookup.
        /// </summary>
        private static IEnumerable<T> CSVToConfig<T>(string rawConfig) where T : IConfig, new()
            => AppUtils.CSVToConfig<T>(rawConfig);
    }
}
