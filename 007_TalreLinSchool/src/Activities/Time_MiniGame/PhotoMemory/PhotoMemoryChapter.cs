/*
 * Lays out one chapter's memories on pages. Page 0 shows up to two memories on its right side, and
 * each later page shows four, two on the left and two on the right. A chapter therefore takes
 * ceil((count + 2) / 4) pages, never fewer than one. Both getters clear the caller's list first,
 * so one buffer can be reused.
 */
namespace TalreLin.School.Activities.Time_MiniGame.PhotoMemory {
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class PhotoMemoryChapter {
        public String name;
        public Sprite image;
        public String title;
        public String text;
        public List<PhotoMemory> memories;

        private int startPage;

        public int GetNumberPages() {
            return Mathf.CeilToInt((memories.Count + 2) / 4f);
        }

        public void GetLeftPhotoMemories(int subPage, List<PhotoMemory> photos) {
            photos.Clear();
            if(subPage == 0) {
                return;
            }

            // Example with 7 memories over 3 pages: on page 1 the left side gets 2 and 3 and the
            // right side gets 4 and 5; on page 2 the left side gets 6 only.
            if(memories.Count > 2 + (subPage - 1) * 4) {
                photos.Add(memories[2 + (subPage - 1) * 4]);
            }

            if (memories.Count > 2 + (subPage - 1) * 4 + 1) {
                photos.Add(memories[2 + (subPage - 1) * 4 + 1]);
            }
        }

        public void GetRightPhotoMemories(int subPage, List<PhotoMemory> photos) {
            photos.Clear();
            if(subPage == 0) {
                if (memories.Count > 0) {
                    photos.Add(memories[0]);
                }

                if (memories.Count > 1) {
                    photos.Add(memories[1]);
                }

                return;
            }

            if (memories.Count > 4 + (subPage - 1) * 4) {
                photos.Add(memories[4 + (subPage - 1) * 4]);
            }

            if (memories.Count > 4 + (subPage - 1) * 4 + 1) {
                photos.Add(memories[4 + (subPage - 1) * 4 + 1]);
            }
        }

        public int StartPage {
            get { return startPage; }
            set { startPage = value; }
        }
    }
}
