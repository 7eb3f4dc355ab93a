/*
 * Gives a game object three public actions: playing every particle system on it or under it,
 * collected once in Awake; destroying the object; and playing a given clip through its own
 * AudioSource, adding one if none is there.
 */
using UnityEngine;

namespace VALROVIA.MultWario
{
    public class MyAnimeEvent : MonoBehaviour
    {
        private ParticleSystem[] myFxs;
        private void Awake()
        {
            myFxs = transform.GetComponentsInChildren<ParticleSystem>();
        }

        public void AnimeEvt_ShowFx()
        {
            if (myFxs == null) return;
            foreach (ParticleSystem fx in myFxs)
                fx.Play();
        }

        public void Evt_DestroyObj()
        {
            Destroy(gameObject);
        }

        public void Evt_PlaySoundInTarget(AudioClip audio)
        {
            AudioSource source = gameObject.GetComponent<AudioSource>();
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
            }

            source.clip = audio;
            // A null clip is still assigned to the source, but nothing is played.
            if (source.clip != null)
                source.Play();
        }
    }
}
