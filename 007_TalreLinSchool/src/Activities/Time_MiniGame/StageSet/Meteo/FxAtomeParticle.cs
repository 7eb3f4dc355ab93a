/*
 * Copies caller-supplied positions, velocities, colours and sizes onto the live particles of one
 * particle system, so the caller drives them directly. Particles beyond the supplied lists are
 * parked at x 1000.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Activities.Time_MiniGame.StageSet.Meteo
{
    public class FxAtomeParticle : MonoBehaviour
    {
        public ParticleSystem m_ParticleSystem;
        public ParticleSystem.Particle[] particles;
        int NbPart;
        readonly Vector2 VOut = new Vector3(1000, 0, 0);

        public void UpdatePositionAndColor(List<Vector3> _LPos, List<Vector3> _LSpeed, List<Color> _LColor, List<float> _LSize)
        {
            // The buffer is allocated once and reused; GetParticles fills at most its 4096 slots.
            if (particles == null)
                particles = new ParticleSystem.Particle[4096];

            NbPart = m_ParticleSystem.GetParticles(particles);
            // Colour, size and speed lists are read with the same index, so each must be at least
            // as long as the position list.
            int MinNb = Mathf.Min(NbPart, _LPos.Count);
            for (int i = 0; i < MinNb; i++)
            {
                particles[i].position = _LPos[i];
                particles[i].startColor = _LColor[i];
                particles[i].startSize = _LSize[i];
                particles[i].velocity = _LSpeed[i];
            }

            for (int i = MinNb; i < NbPart; i++)
            {
                particles[i].position = VOut;
                particles[i].startColor = Color.white;
                particles[i].startSize = 0.1f;
            }
            m_ParticleSystem.SetParticles(particles, NbPart);
        }
    }
}
