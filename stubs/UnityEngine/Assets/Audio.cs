// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource keeping play state; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A blank asset (Resources): a clip of no length.</summary>
        private AudioClip() { }

        /// <summary>Seconds.</summary>
        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>From Play until Stop, or until the clip's length of game time has passed (not looping).</summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime <= clip.length);

        /// <summary>A disabled source, or one on an inactive object, does not play (as in Unity).</summary>
        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        /// <summary>Plays a one-shot clip in the world, as Unity does: on a new "One shot audio" object there, destroyed once the
        /// clip's length has passed (at the end of the frame for a blank clip).</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go, clip != null ? clip.length : 0f);
        }
    }
}
