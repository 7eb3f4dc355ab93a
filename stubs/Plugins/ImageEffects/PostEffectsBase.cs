// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): the base of the camera post-effects; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
        protected bool isSupported = true;

        public virtual bool CheckResources() => isSupported;

        // Image effects count as supported; they just draw nothing.
        protected bool CheckSupport(bool needDepth) => isSupported = true;

        protected void ReportAutoDisable()
        {
            Debug.LogWarning($"The image effect {GetType().Name} on {name} is not supported here and has been disabled.");
            enabled = false;
        }
    }

    public class VignetteAndChromaticAberration : PostEffectsBase
    {
        public float chromaticAberration = 0.2f;
    }
}
