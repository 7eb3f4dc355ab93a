/*
 * Plays game clips on this object's AudioSource by swapping its clip, so a new Play cuts off the
 * clip already playing. Clicks use a separate source, so they never interrupt it.
 */
using UnityEngine;

namespace VALROVIA.WordProblem
{
    public class SoundMain : MonoBehaviour
    {
        public AudioClip linkClip;
        public AudioClip applyClip;

        AudioSource audioSource;

        [SerializeField] AudioSource clickAudio;

        void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        public void Play(AudioClip clip)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }

        public void Click()
        {
            clickAudio.Play();
        }
    }
}
