/*
 * Checks persisted key-value models for app.json and profile.json against tables of expected keys
 * and runtime type names, logs what is wrong, and can drop bad profile entries. The public entry
 * points wrap the private work in try/catch, so any exception is logged with Debug.LogException
 * instead of reaching the caller. CheckConsistency collects errors and warnings, logs them, and
 * returns false only when at least one of them is an error. ForceProfileModelConsistencyInternal
 * uses that result to decide whether to remove entries. Keys missing from the data are never
 * reported; only keys that are present with a null or differently typed value are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.AccountServices.AppVersion.UpdateNotifier;
using TalreLin.Analytics.AmplitudeWeb;
using TalreLin.School.Activities.CardLine.Game;
using TalreLin.School.Activities.StatSandbox.Storage;
using TalreLin.School.App.Installers;
using TalreLin.School.Books;
using TalreLin.School.Core.Progression;
using TalreLin.School.Stickers;
using TalreLin.School.Stickers.Packs;
using TalreLin.School.Utilities;
using Ralvania.Profiles.Storage;
using UnityEngine;
using VALROVIA.Persistence;
using Object = UnityEngine.Object;

namespace TalreLin.School.Storage
{
    public static class DataConsistencyUtility
    {
        /// <summary>
        /// Maps each app.json key to the exact Type.FullName its value must have. Nested types
        /// appear with '+' in FullName, so the comparison is against that form, and an instance of
        /// a subclass counts as a wrong type.
        /// </summary>
        public static Dictionary<string, string> ExpectedAppKeyTypeNameMap { get; } = new Dictionary<string, string>()
        {
            {"AppVersion", typeof(TalreLin.AccountServices.AppVersion.AppVersionManager.State).FullName},
            {ProfileManagerStorer.storageKey, typeof(ProfileManagerState).FullName},
            {"DataPersistence.CurrentMajorVersion", typeof(DataPersistenceCleaner.VersionState).FullName},
            {"AppUpdateNotifierState", typeof(AppUpdateNotifierViewController.State).FullName},
            {"LoginAccess.Save", typeof(FileBaseDataStorage.StringWrapper).FullName},
            {"TeacherMode", typeof(TalreLin.AccountServices.TeacherAccess.TeacherMode.State).FullName},
            {"BookLocation.BookBundle", typeof(BookInfoFetcher.BookInfoBundle).FullName},
            {"UserType", typeof(TalreLin.AccountServices.Login.UserTypeManager.State).FullName},
            {"amplitudeQueue", typeof(AmplitudeWebUnsentEventStorer.State).FullName},
        };

        /// <summary>
        /// ForceProfileModelConsistencyInternal repeats these key strings as local constants, so a
        /// renamed key must be changed in both places.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, Type>> ExpectedProfileKeyTypePairs { get; } = new List<KeyValuePair<string, Type>>()
        {
            new KeyValuePair<string, Type>("Status", typeof(StatusInfo)),
            new KeyValuePair<string, Type>("Progression", typeof(ProgressionStatus)),
            new KeyValuePair<string, Type>("Stickers/Packs", typeof(StickerPackManagerState)),
            new KeyValuePair<string, Type>("Stickers/Instances", typeof(StickerInstanceManagerState)),
            new KeyValuePair<string, Type>("CardLineGameLevel", typeof(CardLineGame.State)),
            new KeyValuePair<string, Type>("Stat_Snapshots", typeof(StatState)),
            new KeyValuePair<string, Type>("ActivityReportManager.ReportsToSendQueue", typeof(FileBaseDataStorage.StringWrapper)),
            new KeyValuePair<string, Type>("ActivityReportManager.MaximumReportsReachedOccurences", typeof(FileBaseDataStorage.StringWrapper)),
        };

        /// <summary>
        /// Built from ExpectedProfileKeyTypePairs during type initialization. This works because
        /// static initializers run in declaration order and that list is declared above. A
        /// duplicate key would make ToDictionary throw, which fails the whole class's static
        /// initialization.
        /// </summary>
        private static Dictionary<string, string> ProfileKeyTypeFullNameMap { get; } =
            ExpectedProfileKeyTypePairs.ToDictionary(p => p.Key, p => p.Value.FullName);

        /// <summary>
        /// The boolean result of the check is discarded, so callers only get log output.
        /// </summary>
        public static void CheckAppModel(object toCheck, string whereString)
        {
            try
            {
                CheckConsistency(toCheck, whereString, ExpectedAppKeyTypeNameMap, "app.json");
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        public static void CheckProfileModel(object toCheck, string whereString)
        {
            try
            {
                CheckConsistency(toCheck, whereString, ProfileKeyTypeFullNameMap, "profile.json");
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Logs in a fixed order: a start line, then each collected problem, then either a summary
        /// exception for errors or a success line. Returns true when no entry has LogType.Error, so
        /// warnings alone still count as consistent.
        /// </summary>
        private static bool CheckConsistency(object ToCheck, string whereString, Dictionary<string,string> typeNames, string fileName)
        {
            // enable it to get more logs
            const bool logKeys = false;

            // Each entry pairs a message with its severity. Only Error and Warning are ever added,
            // and the switch below depends on that.
            var errors = new List<Tuple<string, LogType>>();
            Debug.Log($"About to do a consistency check from data in {fileName} during {whereString} (log keys: {logKeys})");

            if (ToCheck == null)
            {
                errors.Add(new Tuple<string, LogType>("null model", LogType.Error));
            }
            else
            {
                var model = ToCheck as DataPersistenceObjectModel;
                var data = model.GetData();
                if (data == null)
                {
                    errors.Add(new Tuple<string, LogType>("null GetData()", LogType.Error));
                }
                else if (data.Count == data.Values.Count(value => value == null))
                {
                    // this can be caused by a schoolActivitiesUnity + controller
                    // with different namespaces (2021 vs. newer) in the same project
                    errors.Add(
                        new Tuple<string, LogType>("all keys are null: changed namespaces in 2022", LogType.Warning));
                }
                else
                {
                    // Reached only when at least one value is non-null. An empty dictionary takes
                    // the previous branch, since 0 equals 0, and gets the warning instead of any
                    // per-key check.
                    foreach (var pair in typeNames)
                    {
                        if (logKeys)
                        {
                            Debug.Log($"Checking key {pair.Key}");
                        }
                        // A missing key is skipped without a message, so a profile without
                        // CardLineGameLevel, for example, passes.
                        if (data.ContainsKey(pair.Key))
                        {
                            if (logKeys) Debug.Log($"Checking value {data[pair.Key]}");
                            // Null and wrong type are both errors. The type test compares the
                            // runtime type's FullName, so a value of a type derived from
                            // StatusInfo stored under Status would fail.
                            if (data[pair.Key] == null)
                            {
                                errors.Add(new Tuple<string, LogType>("null " + pair.Key, LogType.Error));
                            }
                            else if (data[pair.Key].GetType().FullName != pair.Value)
                            {
                                errors.Add(new Tuple<string, LogType>(
                                    $"wrong type for key: {pair.Key}, got {data[pair.Key].GetType()}, expected {pair.Value}",
                                    LogType.Error));
                            }
                        }
                    }
                }
            }

            if (errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    // Only Error and Warning are produced above. The remaining cases throw, and
                    // that exception reaches the public wrapper's catch, which logs it.
                    switch (error.Item2)
                    {
                        case LogType.Error:
                            Debug.LogError($"DataConsistencyChecker: error: {whereString} {fileName}: {error.Item1}");
                            break;
                        case LogType.Warning:
                            Debug.LogWarning($"DataConsistencyChecker: warning: {whereString} {fileName}: {error.Item1}");
                            break;
                        case LogType.Assert:
                        case LogType.Exception:
                        case LogType.Log:
                            throw new ArgumentException($"unsupported log type {error.Item2}");
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // Warnings alone produce no summary exception. When there are errors, the count
                // includes warnings too: one error plus one warning logs "Found 2".
                if (errors.Any(error => error.Item2 == LogType.Error))
                {
                    Debug.LogException(new Exception($"Found {errors.Count} consistency errors in {fileName}"));
                }
            }
            else
            {
                Debug.Log($"No consistency error in {fileName} during {whereString}");
            }

            return errors.All(error => error.Item2 != LogType.Error);
        }

        public static void ForceProfileModelConsistency(object toCheck, string whereString)
        {
            try
            {
                ForceProfileModelConsistencyInternal(toCheck, whereString, ProfileKeyTypeFullNameMap);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Runs the same check as CheckProfileModel, which logs it a second time. Only if that
        /// check reports an error does it recompute each key's validity and remove entries in
        /// place. Input that is not a DataPersistenceObjectModel returns silently.
        /// </summary>
        private static void ForceProfileModelConsistencyInternal(object toCheck, string whereString, Dictionary<string, string> typeNames)
        {
            var model = toCheck as DataPersistenceObjectModel;
            if (model == null)
                return;

            var data = model.GetData();

            // These mirror the keys in ExpectedProfileKeyTypePairs. Here logKeys names the Status
            // key and is unrelated to the bool of the same name in CheckConsistency.
            const string logKeys = "Status";
            const string progressionKeys = "Progression";
            const string stickerPackKeys = "Stickers/Packs";
            const string stickerInstanceKeys = "Stickers/Instances";
            const string cardLineGame = "CardLineGameLevel";
            const string stats = "Stat_Snapshots";
            const string pendingReport = "ActivityReportManager.ReportsToSendQueue";
            const string reachMaxReport = "ActivityReportManager.MaximumReportsReachedOccurences";

            if (!CheckConsistency(toCheck, whereString, typeNames, "profile.json"))
            {
                // Each flag is true only when the key exists and its value is null or not exactly
                // the expected type, the same rule CheckConsistency applies. A missing key never
                // counts as invalid.
                var hasInvalidLogKeys = data.TryGetValue(logKeys, out var logValue) && (logValue == null || logValue.GetType() != typeof(StatusInfo));
                var hasInvalidProgressionKeys = data.TryGetValue(progressionKeys, out var progressionValue) && (progressionValue == null || progressionValue.GetType() != typeof(ProgressionStatus));
                var hasInvalidPackKeys = data.TryGetValue(stickerPackKeys, out var packValue) && (packValue == null || packValue.GetType() != typeof(StickerPackManagerState));
                var hasInvalidInstanceKeys = data.TryGetValue(stickerInstanceKeys, out var instanceValue) && (instanceValue == null || instanceValue.GetType() != typeof(StickerInstanceManagerState));
                var hasInvalidCardLineKeys = data.TryGetValue(cardLineGame, out var cardLineValue) && (cardLineValue == null || cardLineValue.GetType() != typeof(CardLineGame.State));
                var hasInvalidStatKeys = data.TryGetValue(stats, out var statValue) && (statValue == null || statValue.GetType() != typeof(StatState));
                var hasInvalidReportsKey = data.TryGetValue(pendingReport, out var reportValue) && (reportValue == null || reportValue.GetType() != typeof(FileBaseDataStorage.StringWrapper));
                var hasInvalidReachedReportKey = data.TryGetValue(reachMaxReport, out var reachValue) && (reachValue == null || reachValue.GetType() != typeof(FileBaseDataStorage.StringWrapper));

                // Status and Progression take precedence. If either is bad, the whole profile
                // dictionary is emptied and the method returns, so the later removals and their
                // reports are skipped.
                if (hasInvalidLogKeys || hasInvalidProgressionKeys)
                {
                    data.Clear();
                    BugFix.Report($"Invalid {logKeys} {hasInvalidLogKeys} or {progressionKeys} {hasInvalidProgressionKeys}, resetting");
                    return;
                }
                
                // Packs and instances are dropped as a pair, so an invalid Stickers/Packs also
                // removes a valid Stickers/Instances. A report is sent only for the key that was
                // actually invalid.
                if (hasInvalidPackKeys || hasInvalidInstanceKeys)
                {
                    if (data.ContainsKey(stickerInstanceKeys))
                    {
                        data.Remove(stickerInstanceKeys);
                    }
                    if (data.ContainsKey(stickerPackKeys))
                    {
                        data.Remove(stickerPackKeys);
                    }

                    if (hasInvalidPackKeys)
                    {
                        BugFix.Report("Invalid Stickers/Packs, resetting");
                    }

                    if (hasInvalidInstanceKeys)
                    {
                        BugFix.Report("Invalid Stickers/Instances, resetting");
                    }
                }

                // CardLineGameLevel and Stat_Snapshots are each removed on their own, without
                // touching any other key.
                if (hasInvalidCardLineKeys)
                {
                    data.Remove(cardLineGame);
                    BugFix.Report($"Invalid {cardLineGame}, resetting");
                }

                if (hasInvalidStatKeys)
                {
                    data.Remove(stats);
                    BugFix.Report($"Invalid {stats}, resetting");
                }

                // The two report-queue keys are removed together, like the sticker keys, with one
                // report for each key that was invalid.
                if (hasInvalidReportsKey || hasInvalidReachedReportKey)
                {
                    if (data.ContainsKey(pendingReport))
                    {
                        data.Remove(pendingReport);
                    }

                    if (data.ContainsKey(reachMaxReport))
                    {
                        data.Remove(reachMaxReport);
                    }

                    if (hasInvalidReportsKey)
                    {
                        BugFix.Report($"Invalid {pendingReport}, resetting");
                    }
                    
                    if (hasInvalidReachedReportKey)
                    {
                        BugFix.Report($"Invalid {reachMaxReport}, resetting");
                    }
                }
            }
        }
    }
}
