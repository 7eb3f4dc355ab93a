// Stand-in for the Unity engine (UnityEngine): ParticleSystem keeping play state and the particles set on it; nothing is simulated.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only a playing flag, the main module's start colour and the particles last given to
    /// SetParticles. Play and Stop set the flag on this system and, by default, on every child
    /// system, inactive ones included.
    /// </summary>
    public class ParticleSystem : Component
    {
        private bool playing;
        private Particle[] particles = new Particle[0];
        private MinMaxGradient mainStartColor = new MinMaxGradient(Color.white);

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Color32 startColor { get; set; }
            public float startSize { get; set; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.mainStartColor; set => system.mainStartColor = value; }
        }

        public MainModule main => new MainModule(this);

        [Obsolete("Use main.startSize instead.")]
        public float startSize { get; set; } = 1f;

        public bool isPlaying => playing;

        /// <summary>No particles are emitted, so this counts only those given to SetParticles.</summary>
        public int particleCount => particles.Length;

        public void Play(bool withChildren = true) { foreach (var s in Systems(withChildren)) s.playing = true; }
        public void Stop(bool withChildren = true) { foreach (var s in Systems(withChildren)) s.playing = false; }

        private ParticleSystem[] Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size) { this.particles = particles.Take(size).ToArray(); }
    }
}
