using System.Collections.Generic;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Curriculum;
using UnityEngine;

namespace TalreLin.School.Core.Progression.Generator
{
    /// <summary>
    /// The dev tool that generates activities' progressions; it tells when a generation ends, with the progressions made
    /// and the activities they are of (in the same order).
    /// </summary>
    public class ProgressionGenerator : MonoBehaviour
    {
        public delegate void GenerationEndEvent(ProgressionGenerator generator, List<ActivityProgression> progressions, List<IActivityInfo> activities);

        public event GenerationEndEvent onGenerationEnd;
    }
}
