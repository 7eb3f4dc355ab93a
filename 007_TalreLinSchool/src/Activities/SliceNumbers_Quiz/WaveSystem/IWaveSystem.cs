using System;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.WaveSystem
{
    /// <summary>
    /// Runs the waves of entities one after the other and tells when one is over.
    /// </summary>
    public interface IWaveSystem
    {
        Action<Wave> WaveEnd { get; set; }

        void SetCurrentWave(Wave wave);
    }
}
