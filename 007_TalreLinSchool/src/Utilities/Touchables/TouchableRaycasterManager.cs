/*
 * Makes sure a PhysicsRaycaster and a Physics2DRaycaster exist, adding them to the main camera if
 * needed. It then sets both event masks to exclude the named layers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TalreLin.School.Utilities.Touchables
{
    public class TouchableRaycasterManager
    {
        private int GetMaskLayer(params string[] ignoredLayers) 
        {
            int rLayer = 0;

            for (int i = 0; i < ignoredLayers.Length; i++)
            {
                // Each name sets its layer's bit; inverting the bits leaves every other layer
                // enabled. With no names the mask is ~0, so all layers are included.
                rLayer |= 1 << LayerMask.NameToLayer(ignoredLayers[i]);
            }

            rLayer = ~rLayer;

            return rLayer;
        }

        public void InitializeRaycasters(params string[] ignoredLayers)
        {
            // The exact-type check skips subclasses of these raycasters.
            var rRc3d = UnityEngine.Object.FindObjectsOfType<PhysicsRaycaster>().FirstOrDefault(t => t.GetType() == typeof(PhysicsRaycaster));
            var rRc2d = UnityEngine.Object.FindObjectsOfType<Physics2DRaycaster>().FirstOrDefault(t => t.GetType() == typeof(Physics2DRaycaster));
            if (rRc3d == null)
            {
                rRc3d = Camera.main.gameObject.AddComponent<PhysicsRaycaster>();
            }
            if (rRc2d == null)
            {
                rRc2d = Camera.main.gameObject.AddComponent<Physics2DRaycaster>();
            }

            int rLayer = GetMaskLayer(ignoredLayers);

            rRc3d.eventMask = rLayer;
            rRc2d.eventMask = rLayer;
        }
    }
}
