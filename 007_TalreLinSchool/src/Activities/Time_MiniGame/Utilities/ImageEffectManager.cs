namespace TalreLin.School.Activities.Time_MiniGame.Utilities {
    using System.Collections;
    using UnityEngine;
    using UnityStandardAssets.ImageEffects;

    /// <summary>
    /// Blends the camera's chromatic aberration in and out: a push raises it to the amount over the duration, the
    /// pop brings it back to what it was before the push and switches the effect off.
    /// </summary>
    public class ImageEffectManager : MonoBehaviour {
        [SerializeField] private VignetteAndChromaticAberration chromatic;

        private float restAberration;
        private Coroutine blend;

        public void PushChromaticAberration(float amount, float duration) {
            restAberration = chromatic.chromaticAberration;
            chromatic.enabled = true;
            Blend(amount, duration, true);
        }

        public void PopChromaticAberration(float duration) {
            Blend(restAberration, duration, false);
        }

        private void Blend(float to, float duration, bool enabledAfter) {
            if (blend != null) {
                StopCoroutine(blend);
            }
            blend = StartCoroutine(BlendCoroutine(chromatic.chromaticAberration, to, duration, enabledAfter));
        }

        private IEnumerator BlendCoroutine(float from, float to, float duration, bool enabledAfter) {
            for (float t = 0; t < duration; t += Time.deltaTime) {
                chromatic.chromaticAberration = Mathf.Lerp(from, to, t / duration);
                yield return null;
            }
            chromatic.chromaticAberration = to;
            chromatic.enabled = enabledAfter;
        }
    }
}
