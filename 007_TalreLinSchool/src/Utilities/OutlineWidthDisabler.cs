/*
 * Writes outlineWidth to the renderer material's _OutlineWidth property in its first LateUpdate,
 * then removes itself so that it runs only once.
 */
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public class OutlineWidthDisabler : MonoBehaviour
    {
        public float outlineWidth;

        private void LateUpdate()
        {
            GetComponent<Renderer>().material.SetFloat("_OutlineWidth", outlineWidth);
            Destroy(this);
        }
    }
}
