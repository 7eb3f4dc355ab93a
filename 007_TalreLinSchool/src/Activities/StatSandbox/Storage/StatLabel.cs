using System;

namespace TalreLin.School.Activities.StatSandbox.Storage
{
    /// <summary>
    /// Label of a stat slot; its colour index follows the slot's position.
    /// </summary>
    [Serializable]
    public class StatLabel : IEquatable<StatLabel>
    {
        public int idxColor;

        public bool Equals(StatLabel other)
        {
            return other != null && idxColor == other.idxColor;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as StatLabel);
        }

        public override int GetHashCode()
        {
            return idxColor;
        }
    }
}
