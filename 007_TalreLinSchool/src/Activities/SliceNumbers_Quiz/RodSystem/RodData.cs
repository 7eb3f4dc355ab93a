using System.Collections.Generic;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem
{
    /// <summary>
    /// One rod of a wave: its prefab, the values at its two ends, the target to cut at (or the expression shown for
    /// it), its tick marks and their units.
    /// </summary>
    public class RodData
    {
        public RodPrefabNames prefab;
        public int min;
        public int max;
        public float value;
        public string valueExpression;
        public List<int> gradation;
        public TalreLin.UnitSystem.UnitSystem unitSystem;
        public string targetUnit;
        public string gradationUnit;
    }
}
