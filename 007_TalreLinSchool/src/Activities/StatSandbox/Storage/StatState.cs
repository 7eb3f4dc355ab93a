using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox.Storage
{
    /// <summary>
    /// <para>Represents a single historical state of the <see cref="StatStorage"/> class. State consists of all snapshots taken.</para>
    /// </summary>
    [Serializable]
    public class StatState : IEquatable<StatState>
    {
        /// <summary>
        /// Kept within 0..Count-1 by RemoveSnapshotAt, and 0 when the list is empty.
        /// </summary>
        [SerializeField]
        private int currentSnapshotIndex;

        [SerializeField]
        private List<StatSnapshot> snapshots = new List<StatSnapshot>();

        /// <summary>
        /// Current snapshot.
        /// </summary>
        [JsonIgnore]
        public StatSnapshot Current
        {
            // Returns null when there are no snapshots; otherwise reads the snapshot at the stored
            // index.
            get { return snapshots.Any() ? snapshots[currentSnapshotIndex] : null; }
        }

        /// <summary>
        /// Snapshots in their historical order.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<StatSnapshot> Snapshots
        {
            get { return snapshots; }
        }

        /// <summary>
        /// <para>Sets current snapshot to the one at specified index in <see cref="Snapshots"/></para>
        /// </summary>
        /// <param name="index">Index for new current snapshot.</param>
        /// <exception cref="ArgumentException">If there is no snapshot at given index.</exception>
        public void SetCurrentSnapshotIndex(int index)
        {
            if (index < 0 || index >= snapshots.Count)
            {
                throw new ArgumentException($"Invalid index {index}");
            }
            currentSnapshotIndex = index;
        }

        /// <summary>
        /// The new snapshot goes at the end and the current index stays as it was.
        /// </summary>
        public void AddSnapshot()
        {
            snapshots.Add(new StatSnapshot());
        }

        public void RemoveSnapshotAt(int index)
        {
            // An out-of-range index throws here, before the current index is touched.
            snapshots.RemoveAt(index);
            // Only the upper bound is adjusted. With 3 snapshots, current 2, removing index 2
            // leaves Count 2 and current 1.
            currentSnapshotIndex = currentSnapshotIndex >= snapshots.Count ? snapshots.Count - 1 : currentSnapshotIndex;
            // Removing the last snapshot makes Count - 1 equal -1, so this resets it to 0 and
            // Current returns null.
            currentSnapshotIndex = currentSnapshotIndex < 0 ? 0 : currentSnapshotIndex;
        }

        #region IEquatable implementation

        public bool Equals(StatState other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Order matters: snapshots are compared pairwise in list order.
            return currentSnapshotIndex == other.currentSnapshotIndex && snapshots.SequenceEqual(other.snapshots);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type match, so a subclass instance is never equal to a StatState.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((StatState) obj);
        }

        public override int GetHashCode()
        {
            return currentSnapshotIndex * 397 ^ (snapshots != null ? snapshots.GetHashCode() : 0);
        }

        #endregion
    }
}
