/*
 * Destroys its own GameObject once its particle system has emitted particles and all of them have
 * died.
 */
using UnityEngine;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.Utils
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleSystemAutoDestroy : MonoBehaviour
    {
        private ParticleSystem particles;

        private bool trackParticles;

        // Use this for initialization
        private void Start()
        {
            particles = GetComponent<ParticleSystem>();
        }

        // Update is called once per frame
        private void Update()
        {
            // Tracking starts only after a particle exists while playing, so a system that has not
            // emitted yet is not destroyed at a count of zero.
            if (particles.isPlaying && !trackParticles)
            {
                trackParticles = particles.particleCount > 0;
            }

            if (trackParticles && particles.particleCount == 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
