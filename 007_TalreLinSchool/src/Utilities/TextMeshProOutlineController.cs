/*
 * Attaches an OutlineWidthDisabler to each TextMeshPro on this object and, when applyOnChilds is
 * set, on its descendants; each disabler writes its own width to its material on the next
 * LateUpdate and removes itself. This runs from Awake when onAwake is set, and again on each G key
 * press.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public class TextMeshProOutlineController : MonoBehaviour
    {
        [SerializeField]
        private bool onAwake = true;
        [SerializeField]
        private bool applyOnChilds = true;
        [SerializeField]
        private float outlineWidth;
        
        private void Awake()
        {
            if (onAwake)
            {
                SetOutlineWidth(outlineWidth);
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.G))
            {
                SetOutlineWidth(0);
            }
        }

        public void SetOutlineWidth(float width)
        {
            outlineWidth = width;
            
            var textMeshes = gameObject.GetComponents<TextMeshPro>().ToList();

            if (applyOnChilds)
            {
                // GetComponentsInChildren also returns this object's own components and, with
                // true, those on inactive children.
                textMeshes.AddRange(gameObject.GetComponentsInChildren<TextMeshPro>(true).ToList());
            }
            
            foreach (var textMesh in textMeshes)
            {
                textMesh.gameObject.AddComponent<OutlineWidthDisabler>();
            }
        }
    }
}
