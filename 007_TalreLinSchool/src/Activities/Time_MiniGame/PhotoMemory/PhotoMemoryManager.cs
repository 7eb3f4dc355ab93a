/*
 * Each frame, picks the photo memory that is happening now and aims the photo camera at it. Start
 * resolves target objects by name once and clears every memory's selected and captured flags.
 * Update then reads the shared clock and collects the memories that are selected, not captured and
 * accepted at that time. It takes the first of them in chapter order. A change of memory raises
 * PhotoMemoryDisabled for the old one, then PhotoMemoryEnabled for the new one; with none
 * happening, the camera target is cleared.
 */
namespace TalreLin.School.Activities.Time_MiniGame.PhotoMemory {
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    using View.Photo;
    using TalreLin.School.Activities.Time_MiniGame.DateTime;

    public class PhotoMemoryManager : MonoBehaviour {
        public Action<PhotoMemory> PhotoMemoryEnabled;
        public Action<PhotoMemory> PhotoMemoryDisabled;

        [SerializeField, Header("Dependencies")]
        private DateTimeManager dateTimeManager = null;

        [SerializeField]
        private PhotoCameraViewManager photoCameraManager = null;

        [SerializeField, Header("Parameters")]
        private PhotoMemoryAlbum photoMemoryAlbum = null;

        private readonly List<PhotoMemory> happeningMemories = new List<PhotoMemory>();
        private readonly Dictionary<PhotoMemory, Transform> targetMap = new Dictionary<PhotoMemory, Transform>();

        private PhotoMemory currentMemory;

        /// <summary>
        /// Initialize must run before anything reads StartPage. Memories whose named target is not
        /// found get no map entry, and Update then treats them as having no target.
        /// </summary>
        public void Start() {
            this.photoMemoryAlbum.Initialize();
            this.photoMemoryAlbum.Localize();
            foreach (var chapter in this.photoMemoryAlbum.chapters) {
                foreach (var memory in chapter.memories) {
                    if (memory.TargetDefined) {
                        GameObject target = GameObject.Find(memory.targetObjectName);

                        if (!target) {
                            Debug.Log("Target with name '" + memory.targetObjectName + "' for memory '" + memory.name + "' not found");
                        } else {
                            this.targetMap[memory] = target.transform;
                        }
                    }
                    memory.selected = false;
                    memory.captured = false;
                }
            }
        }

        public void Update() {
            DateTime currentDateTime = this.dateTimeManager.GetDateTime();
            this.happeningMemories.Clear();
            foreach (var chapter in this.photoMemoryAlbum.chapters) {
                foreach (var memory in chapter.memories) {
                    // One-shot flag: sets the clock to the memory's start time, which also freezes
                    // the clock briefly. The clock is then re-read so that memories later in this
                    // pass are tested against the new time.
                    if (memory.setDateTimeFromStart) {
                        this.dateTimeManager.SetDateTime(memory.GetStartDateTime());
                        currentDateTime = this.dateTimeManager.GetDateTime();
                        memory.setDateTimeFromStart = false;
                    } else if (memory.getDateTimeFromCurrentTime) {
                        memory.getDateTimeFromCurrentTime = false;
                    }
                    if (memory.selected && !memory.captured && memory.DateTimeAccepted(currentDateTime)) {
                        this.happeningMemories.Add(memory);
                    }
                }
            }

            if (this.happeningMemories.Count > 0) {
                // Memories are compared by reference, so the callbacks fire only when the first
                // happening memory changes, not every frame.
                if (this.currentMemory != this.happeningMemories[0]) {
                    if (this.PhotoMemoryDisabled != null && currentMemory != null) {
                        this.PhotoMemoryDisabled(this.currentMemory);
                    }
                    this.currentMemory = this.happeningMemories[0];
                    if (this.PhotoMemoryEnabled != null) {
                        this.PhotoMemoryEnabled(this.currentMemory);
                    }
                }

                Transform memoryTarget;
                if (currentMemory.TargetDefined && this.targetMap.TryGetValue(currentMemory, out memoryTarget)) {
                    this.photoCameraManager.SetTarget(memoryTarget, currentMemory.locationBounds, currentMemory.locationOffset);
                } else {
                    // Without a resolved target, this object's own transform is moved to the
                    // memory's location and used as the camera anchor.
                    this.transform.position = currentMemory.location;
                    this.photoCameraManager.SetTarget(this.transform, currentMemory.locationBounds, currentMemory.locationOffset);
                }

            } else {
                // currentMemory becomes null below, so the disabled callback fires once when
                // memories stop happening, not on every empty frame.
                if (this.PhotoMemoryDisabled != null && currentMemory != null) {
                    this.PhotoMemoryDisabled(this.currentMemory);
                }
                this.currentMemory = null;

                this.photoCameraManager.SetTarget(null, Vector2.zero, Vector3.zero);
            }
        }

        public PhotoMemoryAlbum PhotoMemoryAlbum { get { return this.photoMemoryAlbum; } }
    }
}
