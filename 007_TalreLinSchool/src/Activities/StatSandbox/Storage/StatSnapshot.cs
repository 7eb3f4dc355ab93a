using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Utilities;
using Newtonsoft.Json;
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox.Storage
{
    /// <summary>
    /// <para>Represents a single snapshot in the history of the application's state.</para>
    /// <para>Holds a number of <see cref="StatSlot"/> that represent values storage.</para>
    /// </summary>
    [Serializable]
    public class StatSnapshot : IEquatable<StatSnapshot>
    {
        [SerializeField]
        private List<StatSlot> slots = new List<StatSlot>();

        /// <summary>
        /// Exposes the <see cref="StatSlot"/> items read-only.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<StatSlot> Slots
        {
            // The list itself is returned, not a copy.
            get { return slots; }
        }

        /// <summary>
        /// Calculated maximum value of all <see cref="StatSlot.data"/> in <see cref="slots"/>.
        /// </summary>
        [JsonIgnore]
        public int Max
        {
            // Max over an empty int sequence throws, so an empty snapshot reports 0 instead.
            get { return slots.Any() ? slots.Max(s => s.data) : 0; }
        }

        /// <summary>
        /// Calculated sum of all <see cref="StatSlot.data"/> in <see cref="slots"/>.
        /// </summary>
        [JsonIgnore]
        public int Sum
        {
            // Empty gives 0. LINQ's int Sum is checked, so a total past int.MaxValue throws
            // OverflowException.
            get { return slots.Sum(s => s.data); }
        }

        public void RemoveSlotAt(int index)
        {
            slots.RemoveAt(index);
            index = index < slots.Count ? index : slots.Count - 1;
            index = index < 0 ? 0 : index;
        }

        /// <summary>
        /// Null and duplicate slots are accepted. A null slot makes Max and Sum throw when they
        /// read its data.
        /// </summary>
        public void AddSlot(StatSlot slot)
        {
            slots.Add(slot);
        }

        #region IEquatable implementation

        public bool Equals(StatSnapshot other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Equal only when both hold equal slots in the same order.
            return slots.SequenceEqual(other.slots);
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
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((StatSnapshot) obj);
        }

        public override int GetHashCode()
        {
            return slots.SequenceHashCode();
        }

        #endregion
    }
}
