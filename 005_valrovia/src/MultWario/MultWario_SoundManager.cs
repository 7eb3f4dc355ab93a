using UnityEngine;

namespace VALROVIA.MultWario
{
    /// <summary>
    /// The game's sounds: a named sound played from an object, and clips played on numbered channels of one sound object
    /// (a new clip on a channel cuts the one it was playing).
    /// </summary>
    public static class MultWario_SoundManager
    {
        public enum Sources
        {
            Au_Swoosh2
        }

        static AudioSource[] channels;

        /// <summary>
        /// Plays the sound (Resources MultWario/NAME) from the target's own audio source.
        /// </summary>
        public static void PlaySoundInTarget(GameObject target, Sources source)
        {
            var audio = target.GetComponent<AudioSource>();
            if (audio == null)
                audio = target.AddComponent<AudioSource>();
            audio.clip = Resources.Load<AudioClip>("MultWario/" + source);
            audio.Play();
        }

        public static void PlayASound(int channel, AudioClip clip)
        {
            if (channels == null || channels[0] == null)
            {
                var go = new GameObject("MultWario_SoundManager");
                Object.DontDestroyOnLoad(go);
                channels = new AudioSource[4];
                for (int i = 0; i < channels.Length; i++)
                    channels[i] = go.AddComponent<AudioSource>();
            }
            channels[channel].clip = clip;
            channels[channel].Play();
        }
    }
}
