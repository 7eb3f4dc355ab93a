/*
 * Holds an album asset of photo-memory chapters and lays them out as one run of pages. Each
 * chapter's page count comes from PhotoMemoryChapter, and chapters follow in list order.
 * Initialize's start pages, the page-to-chapter lookup and the photo-to-page search all add up
 * those counts the same way. Localization keys are built from the asset name and the chapter and
 * memory list indexes. PhotoMemory holds one memory's data and decides whether a date-time
 * qualifies.
 */
namespace TalreLin.School.Activities.Time_MiniGame.PhotoMemory {
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    using DateTimeSpan = TalreLin.School.Activities.Time_MiniGame.DateTime.DateTimeSpan;
    using TalreLin.AccountServices.Localization;

    [CreateAssetMenu(fileName = "PhotoMemoryAlbum", menuName = "TalreLin/School/Time Game/PhotoMemoryAlbum", order = 1)]
    public class PhotoMemoryAlbum : ScriptableObject {
        public List<PhotoMemoryChapter> chapters;
        public bool extractLocalizedFields;

        private readonly List<PhotoMemory> photosTemp = new List<PhotoMemory>();

        /// <summary>
        /// Example: chapters of 3, 5 and 2 memories take 2, 2 and 1 pages, so their start pages are
        /// 0, 2 and 4. The start pages are stored, so this must run again after chapters change.
        /// </summary>
        public void Initialize() {
            int startPage = 0;
            foreach (var c in this.chapters) {
                c.StartPage = startPage;
                startPage += c.GetNumberPages();
            }
        }

        public PhotoMemoryChapter GetChapter(int page) {
            int currentPage = 0;
            int numberPages = 0;
            foreach (var c in this.chapters) {
                numberPages = c.GetNumberPages();
                // Each chapter covers pages currentPage through currentPage + pages - 1. With the
                // layout above, page 3 maps to the second chapter, and a negative page or one past
                // the total returns null.
                if (currentPage <= page && currentPage + numberPages - 1 >= page) {
                    return c;
                }
                currentPage += c.GetNumberPages();
            }

            return null;
        }

        public int GetNumberPages() {
            int n = 0;
            foreach (var c in this.chapters) {
                n += c.GetNumberPages();
            }
            return n;
        }

        public int GetPageNumber(PhotoMemory photo) {
            int currentPage = 0;
            int numberPages = 0;
            foreach (var c in this.chapters) {
                numberPages = c.GetNumberPages();
                for(int i = 0; i < numberPages; ++i) {
                    // photosTemp is a reused buffer, and each chapter getter clears it before
                    // filling it. Contains compares by reference, so the photo must be the same
                    // instance the chapter holds.
                    c.GetLeftPhotoMemories(i, this.photosTemp);
                    if (this.photosTemp.Contains(photo)) {
                        return currentPage + i;
                    }
                    c.GetRightPhotoMemories(i, this.photosTemp);
                    if (this.photosTemp.Contains(photo)) {
                        return currentPage + i;
                    }
                }
                currentPage += c.GetNumberPages();
            }

            return -1;
        }

        public void OnEnable() {

        }

        public void DumpLocalizationEntries() {
            string str = "";
            for (int i = 0; i < this.chapters.Count; ++i) {
                var chapter = this.chapters[i];
                // Keys depend on list positions: moving a chapter or memory changes its keys, and
                // renaming the asset changes all of them.
                string prefix = "Gym.Activity.TimeMiniGame." + this.name + ".Chapter_" + i + ".";
                str += prefix + "title=" + chapter.title + "\n";
                str += prefix + "text=" + chapter.text + "\n";
                for (int j = 0; j < chapter.memories.Count; ++j) {
                    var photoMemory = chapter.memories[j];
                    string photoPrefix = "memory_" + j + ".";
                    str += prefix + photoPrefix + "description=" + photoMemory.description + "\n";
                    str += prefix + photoPrefix + "unveiledDescription=" + photoMemory.unveiledDescription + "\n";
                }
            }

            // Each logged line pairs a key that Localize reads with the text now in the asset.
            Debug.Log("Dump: \n" + str);
        }

        public void Localize() {
            for (int i = 0; i < this.chapters.Count; ++i) {
                var chapter = this.chapters[i];
                string prefix = "Gym.Activity.TimeMiniGame." + this.name + ".Chapter_" + i + ".";
                // Overwrites the fields in place on the shared asset, replacing the authored text
                // with whatever Get returns for each key.
                chapter.title = LegacyLocalizationManager.Get(prefix + "title");
                chapter.text = LegacyLocalizationManager.Get(prefix + "text");
                for (int j = 0; j < chapter.memories.Count; ++j) {
                    var photoMemory = chapter.memories[j];
                    string photoPrefix = "memory_" + j + ".";
                    photoMemory.description = LegacyLocalizationManager.Get(prefix + photoPrefix + "description");
                    photoMemory.unveiledDescription = LegacyLocalizationManager.Get(prefix + photoPrefix + "unveiledDescription");
                }
            }
        }
    }

    [Serializable]
    public class PhotoMemory {
        public String name;
        public Sprite image;
        public String description;
        public String unveiledDescription;
        [HideInInspector]
        public bool setDateTimeFromStart;
        [HideInInspector]
        public bool getDateTimeFromCurrentTime;
        public bool selected;
        public bool captured;

        /// <summary>
        /// Starts at the sentinel declared below, and LocationDefined stays false until a different
        /// position is assigned.
        /// </summary>
        public Vector3 location = UndefinedVector3Value;
        public Vector3 locationOffset = new Vector3(0, 0, 0);
        public Vector2 locationBounds = new Vector2(200f, 200f);

        public String targetObjectName;
        private static Vector3 UndefinedVector3Value = new Vector3(-1000f, -1000f, -1000f);

        public List<DateTimeSpan> acceptedIntervals;
        public List<DateTimeSpan> excludedIntervals;

        public bool TargetDefined { get { return targetObjectName.Length > 0; } }
        public bool LocationDefined { get { return location != UndefinedVector3Value; } }

        public bool DateTimeAccepted(DateTime dateTime) {
            // An empty accepted list accepts every date-time; otherwise one matching span is
            // enough. Exclusions win: with 8 to 12 hours accepted and 10 to 11 hours excluded,
            // 10:30 is rejected and 9:00 is accepted.
            bool isAccepted = acceptedIntervals.Count == 0;
            foreach (var acceptedInterval in acceptedIntervals) {
                if (acceptedInterval.DateTimeInSpan(dateTime)) {
                    isAccepted = true;
                    break;
                }
            }

            bool isExcluded = false;
            foreach (var excludedInterval in excludedIntervals) {
                if (excludedInterval.DateTimeInSpan(dateTime)) {
                    isExcluded = true;
                    break;
                }
            }

            return isAccepted && !isExcluded;
        }

        public DateTime GetStartDateTime() {
            // Returns default(DateTime), midnight of January 1, year 1.
            return new DateTime();
        }
    }
}
