/*
 * Holds one machine's platform values in chain order, so two machine states can be compared and
 * printed, e.g. "3+10+1".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models
{
    /// <summary>One machine: the values on its chained platforms, left to right.</summary>
    [Serializable]
    public class MachineValues : IEquatable<MachineValues>
    {
        public List<int> platformValues = new List<int>();

        public bool Equals(MachineValues other)
        {
            // Order matters: values 3 then 10 do not equal 10 then 3.
            return other != null && platformValues.SequenceEqual(other.platformValues);
        }

        public override string ToString()
        {
            return string.Join("+", platformValues);
        }
    }
}
