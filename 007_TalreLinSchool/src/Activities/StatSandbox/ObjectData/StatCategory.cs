using TalreLin.School.Activities.StatSandbox.Storage;
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox.ObjectData
{
    /// <summary>
    /// One category of the current snapshot as the charts show it: its count, its share of the total (0 to 1), its
    /// size against the largest count (0 to 1) and its colour.
    /// </summary>
    public class StatCategory
    {
        public StatLabel Label;
        public int Data;
        public float Percent;
        public float Share;
        public Color32 Color;
    }
}
