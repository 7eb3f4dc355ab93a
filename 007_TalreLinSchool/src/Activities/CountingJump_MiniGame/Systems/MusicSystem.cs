/*
 * Holds one music source and three effect clips: MusicUp and MusicDown set the source's volume to
 * one of two serialized levels, and each effect method plays its clip through
 * SoundMgr.PlaySoundOnCam.
 */
using TalreLin.Entities;
using UnityEngine;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    /// <summary>The music, loud while a game runs and low on the start screen, and the game's sound effects.</summary>
    public class MusicSystem : EntitySystem
    {
        [SerializeField] private AudioSource music;
        [SerializeField] private float volumeUp = 0.6f;
        [SerializeField] private float volumeDown = 0.2f;
        [SerializeField] private AudioClip platformExplosion;
        [SerializeField] private AudioClip happy;
        [SerializeField] private AudioClip fear2;

        public void MusicUp()
        {
            // The volume is set outright, not faded, so the change is immediate; 0.6 by default.
            music.volume = volumeUp;
        }

        public void MusicDown()
        {
            music.volume = volumeDown;
        }

        public void PlatformExplosion()
        {
            SoundMgr.PlaySoundOnCam(platformExplosion);
        }

        public void Happy()
        {
            SoundMgr.PlaySoundOnCam(happy);
        }

        public void Fear2()
        {
            SoundMgr.PlaySoundOnCam(fear2);
        }
    }
}
