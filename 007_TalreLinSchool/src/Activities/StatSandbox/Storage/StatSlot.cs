/*
 * Holds one labelled integer value, serializable, and compares slots by content rather than by
 * reference, so lists of slots can be matched item by item.
 */
using System;

namespace TalreLin.School.Activities.StatSandbox.Storage
{
    [Serializable]
    public class StatSlot : IEquatable<StatSlot>
    {
        public StatLabel label;
        public int data;

        #region IEquatable implementation

        public bool Equals(StatSlot other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Static object.Equals treats two null labels as equal and otherwise defers to the
            // label's own Equals.
            return Equals(label, other.label) && data == other.data;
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
            // An exact type match keeps a subclass instance from equalling a base slot.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((StatSlot) obj);
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR; a null label contributes 0, so data 5 hashes to 5.
            return (label != null ? label.GetHashCode() : 0) * 397 ^ data;
        }

        #endregion
    }
}
