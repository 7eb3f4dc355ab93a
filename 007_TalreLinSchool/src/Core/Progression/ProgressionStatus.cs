/*
 * Keeps ActivityProgression objects in a dictionary keyed by their name, with lookup, replace,
 * remove and typed queries over that map. The dictionary is the working store, and
 * progressionValues is a list copy that exists only so Unity's serializer and Json.NET can persist
 * it. Before serialization the map's values are copied into the list. After deserialization the
 * list is turned back into the map, at once on the Json.NET path and lazily on the Unity path
 * through shouldRecreateDictionary. Every public accessor goes through ProgressionMap, so any
 * pending rebuild happens before the map is read or changed.
 */
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Activities;
using Newtonsoft.Json;
using UnityEngine;

namespace TalreLin.School.Core.Progression {
    [System.Serializable]
    public class ProgressionStatus : ISerializationCallbackReceiver, System.IEquatable<ProgressionStatus>
    {
        /// <summary>
        /// Working store keyed by ActivityProgression.name; it is left out of JSON, which carries
        /// the list below instead.
        /// </summary>
        [JsonIgnore]
        private Dictionary<string, ActivityProgression> progressionMap = new Dictionary<string, ActivityProgression>();

        [SerializeReference]
        private List<ActivityProgression> progressionValues = new List<ActivityProgression>();
        /// <summary>
        /// Set by Unity after deserialization; the next ProgressionMap read or serialization
        /// rebuilds the map from the list and clears the flag.
        /// </summary>
        private bool shouldRecreateDictionary = false;

        [System.Runtime.Serialization.OnSerializing]
        public void OnBeforeSerialize(System.Runtime.Serialization.StreamingContext context) {
            OnBeforeSerialize();
        }

        /// <summary>
        /// The Json.NET path rebuilds the map immediately instead of deferring through the flag.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnAfterSerialize(System.Runtime.Serialization.StreamingContext context) {
            RecreateDictionary();
        }

        /// <summary>
        /// Any pending rebuild must run first; otherwise a freshly loaded list would be cleared and
        /// refilled from a still-empty map, and its data would be lost.
        /// </summary>
        public void OnBeforeSerialize() {
            RecreateDictionaryIfNecessary();

            if(progressionValues == null) {
                progressionValues = new List<ActivityProgression>();
            }

            if(progressionMap == null) {
                progressionMap = new Dictionary<string, ActivityProgression>();
            }

            progressionValues.Clear();
            progressionValues.AddRange(progressionMap.Values);
        }

        public void OnAfterDeserialize() {
            shouldRecreateDictionary = true;
        }

        private void RecreateDictionaryIfNecessary() {
            if(shouldRecreateDictionary) {
                RecreateDictionary();
                shouldRecreateDictionary = false;
            }
        }

        /// <summary>
        /// On duplicate names the first entry wins and later ones are logged and dropped; the list
        /// is emptied afterwards, so it holds data only between a serialize and the next rebuild.
        /// </summary>
        private void RecreateDictionary() {
            if(progressionMap == null) {
                progressionMap = new Dictionary<string, ActivityProgression>();
            }

            else {
                progressionMap.Clear();
            }

            for(int i = 0; i != progressionValues.Count; ++i) {
                if(!progressionMap.ContainsKey(progressionValues[i].name)) {
                    progressionMap.Add(progressionValues[i].name, progressionValues[i]);
                }
                else {
                    UnityEngine.Debug.LogErrorFormat("ProgressionStatus : progression already contain a key for {0}", progressionValues[i].name);
                }
            }

            progressionValues.Clear();
        }

        public Dictionary<string, ActivityProgression> ProgressionMap {
            get {
                RecreateDictionaryIfNecessary();
                return progressionMap;
            }
        }

        public bool HasProgression(string id) {
            return ProgressionMap.ContainsKey(id);
        }

        public void SetProgression(ActivityProgression progression) {
            ProgressionMap[progression.name] = progression;
        }

        public void RemoveProgression(string id) {
            ProgressionMap.Remove(id);
        }

        /// <summary>
        /// Returns null when the id is absent or when the stored progression is not a T.
        /// </summary>
        public T GetProgression<T>(string id) where T : ActivityProgression {
            ActivityProgression progression;
            ProgressionMap.TryGetValue(id, out progression);
            return progression as T;
        }

        public IEnumerable<T> GetProgressions<T>() where T : ActivityProgression {
            return ProgressionMap.Values.OfType<T>().Select(config => config);
        }

        public bool Equals(ProgressionStatus other) {
            if(other == null) {
                return false;
            }

            if(ReferenceEquals(this, other)) {
                return true;
            }

            // Entries are compared pairwise in each dictionary's enumeration order.
            return ProgressionMap.SequenceEqual(other.ProgressionMap);
        }

        public override bool Equals(object obj) {
            if(obj == null) {
                return false;
            }

            if(ReferenceEquals(this, obj)) {
                return true;
            }

            if(obj.GetType() != GetType()) {
                return false;
            }

            return Equals((ProgressionStatus)obj);
        }

        public override int GetHashCode() {
            return progressionMap == null ? 0 : progressionMap.GetHashCode();
        }
    }
}
