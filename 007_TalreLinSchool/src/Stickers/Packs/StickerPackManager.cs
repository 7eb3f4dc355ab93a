/*
 * Builds the sticker packs from a five-column CSV text asset, restores each pack's glimpsed and
 * recollected flags from profile storage, and picks the packs a player can open at a given
 * threshold. Initialize loads the CSV first and then the saved state, because saved entries are
 * matched to loaded packs by name. Packs live in an ordered list and in a name-keyed map;
 * AddStickerPack subscribes to each pack's change events, so every reported change writes the
 * whole state back under StorageKey. Pack contents are drawn at random through StickerManager,
 * excluding stickers already used elsewhere.
 */
namespace TalreLin.School.Stickers.Packs
{
    using Core.Curriculum;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Utilities;
    using VALROVIA.Persistence;
    using global::Zenject;
    using Stickers;
    using VALROVIA.Core;
    using TalreLin.School.Stickers.Components;
    using TalreLin.AccountServices.Utilities;
    using System;
    using Newtonsoft.Json;

    public class StickerPackManager : IInitializable, IStateable<StickerPackManagerState>
    {
        /// <summary>
        /// Storage key under which GetState's snapshot is written and from which LoadState reads
        /// it.
        /// </summary>
        public const string StorageKey = "Stickers/Packs";

        [Inject(Id = "Profile")]
        private IFullDataStorage dataStorage;

        [Inject]
        private readonly StickerManager stickerManager;

        [Inject]
        private Settings settings;

        public IEnumerable<StickerPack> StickerPacks
        {
            get
            {
                return this.stickerPacks;
            }
        }

        public Settings Setting
        {
            get
            {
                return this.settings;
            }
            set
            {
                this.settings = value;
            }
        }

        /// <summary>
        /// The list keeps CSV order for StickerPacks and GetState; the map serves name lookups.
        /// Add, Remove and Clear change both together.
        /// </summary>
        private readonly List<StickerPack> stickerPacks = new List<StickerPack>();
        private readonly Dictionary<string, StickerPack> stickerPackMap = new Dictionary<string, StickerPack>();

        /// <summary>
        /// Constructor marked for Zenject, which then fills the [Inject] fields; the other
        /// constructor sets only stickerManager, so storage and settings stay null unless Setting
        /// is assigned.
        /// </summary>
        [Inject]
        public StickerPackManager()
        {
        }

        public StickerPackManager(StickerManager stickerManager)
        {
            this.stickerManager = stickerManager;
        }

        public void Initialize()
        {
            // Must run before LoadState: SetState only applies saved flags to packs whose names
            // are already loaded.
            LoadStickerPackBundle();

            LoadState();
        }

        public StickerPack GetStickerPack(string stickerPack)
        {
            // The dictionary indexer throws KeyNotFoundException for an unknown name; check
            // ContainsStickerPack(string) first, as SetState does.
            return this.stickerPackMap[stickerPack];
        }

        public bool ContainsStickerPack(string stickerPack)
        {
            return this.stickerPackMap.ContainsKey(stickerPack);
        }

        public bool ContainsStickerPack(StickerPack stickerPack)
        {
            return this.stickerPacks.Contains(stickerPack);
        }

        public int GetStickerPackCount()
        {
            return this.stickerPacks.Count;
        }

        public void AddStickerPack(StickerPack stickerPack)
        {
            if (this.ContainsStickerPack(stickerPack))
            {
                throw new System.ArgumentException("The sticker pack " + stickerPack + " is already contained");
            }

            this.stickerPackMap[stickerPack.name] = stickerPack;
            this.stickerPacks.Add(stickerPack);

            // From now on a recollected or glimpsed event from this pack triggers SaveState;
            // RemoveStickerPack detaches the same handlers.
            stickerPack.onRecollected += OnStickerPackChanged;
            stickerPack.onGlimpsed += OnStickerPackChanged;
        }

        public bool RemoveStickerPack(StickerPack stickerPack)
        {
            // Removal is keyed by the pack's name; returns false and changes nothing when that
            // name is unknown.
            if (this.stickerPackMap.ContainsKey(stickerPack.name))
            {
                this.stickerPackMap.Remove(stickerPack.name);
                this.stickerPacks.Remove(stickerPack);

                stickerPack.onRecollected -= OnStickerPackChanged;
                stickerPack.onGlimpsed -= OnStickerPackChanged;

                return true;
            }

            return false;
        }

        public void ClearStickerPacks()
        {
            // Empties both collections; LoadStickerPackBundle calls this first so a reload
            // replaces every pack.
            this.stickerPackMap.Clear();
            this.stickerPacks.Clear();
        }

        /// <summary>
        /// An iterator: nothing runs, including population and the marking of empty packs, until
        /// the caller enumerates it, and each enumeration runs the loop again.
        /// </summary>
        public IEnumerable<StickerPack> ObtainStickerPacksToRecollect(int threshold, IEnumerable<Sticker> exclusions = null)
        {
            // Exclude from random selection stickers that are already included in populated packs. Besides, repopulated pack will be like a shuffle, we don't want to get the same stickers!
            exclusions = (exclusions ?? Enumerable.Empty<Sticker>()).Concat(StickerPacks.Where(p => p.IsPopulated()).SelectMany(p => p.StickersPopulated));

            // The exclusion chain built above is lazy, so each PopulateStickerPack call reads the
            // populated stickers of all packs as they stand at that moment.
            foreach (StickerPack stickerPack in this.stickerPacks)
            {
                // A pack qualifies when its unlockThreshold is at most threshold and it is not yet
                // recollected; e.g. with threshold 5 a pack at 3 qualifies and one at 6 is
                // skipped.
                if (stickerPack.unlockThreshold <= threshold && !stickerPack.GetRecollected())
                {
                    if (!stickerPack.IsPopulated())
                    {
                        // Packs that IsPopulated reports as filled keep their current
                        // StickersPopulated.
                        PopulateStickerPack(stickerPack, exclusions);
                    }

                    if (stickerPack.StickersPopulated.Count > 0)
                    {
                        yield return stickerPack;
                    }
                    else
                    {
                        // A pack that ends up with no stickers is never yielded; it is marked
                        // glimpsed and recollected instead, and the recollected flag is what the
                        // condition above tests.
                        Debug.Log("Empty sticker pack: " + stickerPack.name);
                        stickerPack.SetGlimpsed(true);
                        stickerPack.SetRecollected(true);
                    }
                }
            }
        }

        /// <summary>
        /// Fills a pack in three passes and stores the result in StickersPopulated: one random
        /// sticker per tag, then explicit stickers that pass the exclusions, then forced stickers.
        /// E.g. tags [a, b], stickers [X], forced [F] give at most four: two random picks (fewer if
        /// GetRandomSticker returns null), X unless it is excluded or has an exclusion tag, and F
        /// always.
        /// </summary>
        private IEnumerable<Sticker> PopulateStickerPack(StickerPack stickerPack, IEnumerable<Sticker> exclusions = null, IEnumerable<string> exclusionTags = null)
        {
            List<Sticker> populatedStickers = new List<Sticker>();

            exclusions = exclusions ?? Enumerable.Empty<Sticker>();
            exclusionTags = exclusionTags ?? Enumerable.Empty<string>();

            // Obtain random stickers based on tags
            foreach (string tag in stickerPack.stickerTags)
            {
                // Passing stickers already picked as exclusions keeps two tags from yielding the
                // same sticker.
                Sticker randomSticker = this.stickerManager.GetRandomSticker(tag, exclusions.Concat(populatedStickers), exclusionTags);

                if (randomSticker != null)
                {
                    populatedStickers.Add(randomSticker);
                }
            }

            // Gather stickers explicitly included
            foreach (Sticker sticker in stickerPack.stickers)
            {
                // An explicit sticker is skipped if it is excluded, already picked through a tag,
                // or carries any exclusion tag.
                if (!exclusions.Concat(populatedStickers).Contains(sticker) && exclusionTags.Intersect(sticker.Tags).Count() <= 0)
                {
                    populatedStickers.Add(sticker);
                }
            }

            // Gather stickers forced. This should case happens only for the final picture example, which is the final picture, whether it is duplicated of another or not
            populatedStickers.AddRange(stickerPack.stickersForced);

            stickerPack.StickersPopulated = populatedStickers;

            // Returned so CheckStickerPacksCompletion can add these picks to its running exclusion
            // set.
            return populatedStickers;
        }

        public void LoadStickerPackBundle(bool ignoreIfUnexistingFile = false)
        {
            // Reads the CSV asset held in the injected settings.
            LoadStickerPackBundle(this.settings.stickerPacks, ignoreIfUnexistingFile);
        }

        public void LoadStickerPackBundle(TextAsset dataBaseFile, bool ignoreIfUnexistingFile)
        {
            // Existing packs are dropped first, so the CSV fully replaces them.
            ClearStickerPacks();

            BugFix.ReportIf(this.settings == null, "StickerPackManager.LoadStickerPackBundle, settings is null.");
            BugFix.ReportIf(dataBaseFile == null, "StickerPackManager.LoadStickerPackBundle, dataBaseFile is null.");
            BugFix.ReportIf(this.stickerManager == null, "StickerPackManager.LoadStickerPackBundle, stickerManager is null.");

            // Read the stickers files

            CSVReader readerCommon = new CSVReader(dataBaseFile.text, dataBaseFile.name);

            // Check the number of columns
            if (readerCommon.Columns != 5)
            {
                // The file must have exactly five columns, read below in order as name, unlock
                // threshold, sticker ids, tags and forced sticker ids.
                throw new ParsingException("Wrong number of column in " + dataBaseFile.name);
            }

            // Starts at 1 to skip the header row.
            for (int lineIndex = 1; lineIndex < readerCommon.Lines; ++lineIndex)
            {
                // Check the number of cells and the validity of the line

                if (readerCommon.CheckEmptyCellInLine(lineIndex, 0, 1))
                {
                    // lineIndex + 1 gives the 1-based line number for the message.
                    throw new ParsingException("Wrong number of cells at line " + (lineIndex + 1) + " " + dataBaseFile.name);
                }

                // Extract the data

                StickerPack stickerPack = new StickerPack()
                {
                    name = readerCommon[lineIndex, 0],
                    unlockThreshold = int.Parse(readerCommon[lineIndex, 1])
                };

                // Stickers
                BugFix.ReportIf(readerCommon[lineIndex, 2] == null, "StickerPackManager.LoadStickerPackBundle, readerCommon[lineIndex, 2] is null.  lineIndex:" + lineIndex);
                // Cells are split on commas without trimming and empty entries are dropped; e.g.
                // "a,,b" gives a and b, while "a, b" keeps the leading space in " b".
                List<string> stickerRefs = readerCommon[lineIndex, 2].Split(',').ToList();

                stickerRefs.RemoveAll(s => s.Length == 0);

                foreach (string stickerRef in stickerRefs)
                {
                    // Unknown ids are logged and skipped, so the row still loads with the stickers
                    // that were found.
                    Sticker sticker = stickerManager.GetSticker(stickerRef);
                    if (sticker != null)
                    {
                        stickerPack.stickers.Add(sticker);
                    }
                    else
                    {
                        Debug.LogWarning("Sticker '" + stickerRef + "' fo sticker pack '" + stickerPack.name + "' not found");
                    }
                }

                // Sticker tags
                BugFix.ReportIf(readerCommon[lineIndex, 3] == null, "StickerPackManager.LoadStickerPackBundle, readerCommon[lineIndex, 3] is null. lineIndex:" + lineIndex);

                // Tags are kept as raw strings; each one later becomes one random pick in
                // PopulateStickerPack.
                stickerPack.stickerTags = readerCommon[lineIndex, 3].Split(',').ToList();

                stickerPack.stickerTags.RemoveAll(s => s.Length == 0);

                // Stickers forced
                BugFix.ReportIf(readerCommon[lineIndex, 4] == null, "StickerPackManager.LoadStickerPackBundle, readerCommon[lineIndex, 4] is null. lineIndex:" + lineIndex);
                List<string> stickerForcedRefs = readerCommon[lineIndex, 4].Split(',').ToList();

                stickerForcedRefs.RemoveAll(s => s.Length == 0);

                foreach (string stickerRef in stickerForcedRefs)
                {
                    // Forced ids resolve the same way, and missing ones are logged and dropped.
                    Sticker sticker = stickerManager.GetSticker(stickerRef);
                    if (sticker != null)
                    {
                        stickerPack.stickersForced.Add(sticker);
                    }
                    else
                    {
                        Debug.LogWarning("Sticker id forced '" + stickerRef + "' fo sticker pack '" + stickerPack.name + "' not found");
                    }
                }

                // Adding also subscribes to the pack's events, so flags changed later are saved.
                AddStickerPack(stickerPack);
            }
        }

        public void SetState(StickerPackManagerState state)
        {
            // Applies saved flags by pack name; entries for names absent from the loaded CSV are
            // logged and skipped, and loaded packs without an entry keep their current flags.
            foreach (StickerPackState packState in state.Packs)
            {
                if (!ContainsStickerPack(packState.name))
                {
                    Debug.LogWarning("The state of the pack " + packState.name + " cannot be set because no sticker pack definition found with that name");
                    continue;
                }

                StickerPack pack = GetStickerPack(packState.name);

                pack.SetGlimpsed(packState.glimpsed, false);
                pack.SetRecollected(packState.recollected, false);
            }
        }

        public StickerPackManagerState GetState()
        {
            // One entry per pack in list order, which matters because StickerPackManagerState
            // equality compares the lists in sequence.
            StickerPackManagerState state = new StickerPackManagerState();

            foreach (StickerPack pack in this.StickerPacks)
            {
                state.Packs.Add(new StickerPackState()
                {
                    name = pack.name,
                    glimpsed = pack.GetGlimpsed(),
                    recollected = pack.GetRecollected(),
                });
            }

            return state;
        }

        public void LoadState()
        {
            // With no saved entry nothing changes.
            if (dataStorage.HasKey(StorageKey))
            {
                SetState(this.dataStorage.GetSafe<StickerPackManagerState>(StorageKey));
            }
        }

        public void SaveState()
        {
            // Runs on every pack change event, so each change writes a snapshot of all packs.
            this.dataStorage.Set(StorageKey, GetState());
        }

        public void ClearState()
        {
            // Resets flags in memory only; storage keeps the old values until SaveState runs.
            foreach (StickerPack stickerPacks in this.stickerPacks)
            {
                stickerPacks.SetGlimpsed(false, false);
                stickerPacks.SetRecollected(false, false);
            }
        }

        private void OnStickerPackChanged(StickerPack stickerPack)
        {
            SaveState();
        }

        /// <summary>
        /// Repopulates every pack, not only unlocked ones, each excluding stickers gathered by
        /// earlier packs, then adds the stickers that collection reward stickers can hand out. It
        /// logs empty packs plus uncollected and collected stickers, and returns whether every
        /// StickerManager sticker was reached. Results can vary between calls because the picks are
        /// random.
        /// </summary>
        public bool CheckStickerPacksCompletion(IEnumerable<Sticker> collected = null)
        {
            collected = collected ?? Enumerable.Empty<Sticker>();
            string logString = "Empty Packages: ";
            foreach (var stickerPack in stickerPacks)
            {
                // collected grows by each pack's picks, so later packs are populated without the
                // stickers earlier packs took.
                collected = collected.Concat(PopulateStickerPack(stickerPack, collected));

                if (stickerPack.StickersPopulated.Count == 0)
                {
                    logString += $"{stickerPack.name}, ";

                }
            }
            // Counts packs reported as populated yet holding no stickers.
            logString += $"\nEmpty Packages: {stickerPacks.FindAll(p => p.IsPopulated() && p.StickersPopulated.Count == 0).Count}";

            Debug.Log(logString);

            // now we have to check every sticker from stickers_collected if there are resources or another forced sticker missing
            List<Sticker> collectionStickers = new List<Sticker>();
            // Only stickers carrying both a StickerCollection and a StickerReward add to the set:
            // their tags draw random stickers and their explicit stickers are added, skipping any
            // already present.
            foreach (Sticker sticker in stickerManager.Stickers)
            {
                var stickerCollection = sticker.GetComponent<StickerCollection>();
                var stickerReward = sticker.GetComponent<StickerReward>();

                if (stickerCollection && stickerReward)
                {
                    foreach (string tag in stickerReward.StickerTags)
                    {
                        // Only the collected chain is excluded here, so two tags can draw the same
                        // sticker; the Contains check below keeps it once.
                        Sticker randomSticker = this.stickerManager.GetRandomSticker(tag, collected);

                        if (randomSticker)
                        {
                            if (!collected.Concat(collectionStickers).Contains(randomSticker))
                            {
                                collectionStickers.Add(randomSticker);
                            }
                        }
                    }
                    foreach (Sticker s in stickerReward.Stickers)
                    {
                        if (s)
                        {
                            if (!collected.Concat(collectionStickers).Contains(s))
                            {
                                collectionStickers.Add(s);
                            }
                        }

                    }
                }
            }
            collected = collected.Concat(collectionStickers);
            // A lazy query: each Count, foreach and Any below runs the check again against the
            // whole collected chain.
            var notCollected = stickerManager.Stickers.Where(s => !collected.Contains(s));
            logString = $"Uncollected ({notCollected.Count()}/{stickerManager.Stickers.Count()}): ";
            foreach (var item in notCollected)
            {
                logString += $"{item.name},";
            }
            Debug.Log(logString);

            logString = $"Collected ({collected.Count()}/{stickerManager.Stickers.Count()}): ";
            foreach (var item in collected)
            {
                logString += $"{item.name}, ";
            }
            Debug.Log(logString);

            // True only when no known sticker is missing from the collected set.
            return !notCollected.Any();
        }

        [Serializable]
        public class Settings
        {
            /// <summary>
            /// CSV text asset read by LoadStickerPackBundle(): five columns with a header row.
            /// </summary>
            public TextAsset stickerPacks;
        }
    }
}
