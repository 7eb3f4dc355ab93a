/*
 * Input tool that moves the pressed object with the pointer. BeginDrag stores the offset between
 * the pointer and the object, and Drag reapplies it, so the object keeps its grip point instead of
 * jumping to the cursor. RectTransform objects are handled in screen pixels, and other objects in
 * world space through Camera.main.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputTools
{
    public class InputEventControllerMove : InputEventControllerMono
    {
        public override object[] SelectObjects(GameObject _root)
        {
            object[] objects = null;
            // Roots listed in rejectedGameObject produce null instead of an argument array.
            if (!rejectedGameObject.Contains(_root))
            {
                objects = new object[1] {_root};
            }

            return objects;
        }

        public List<GameObject> rejectedGameObject = new List<GameObject>();
        /// <summary>
        /// Written in BeginDrag and read in Drag, so it is only meaningful for the current drag.
        /// </summary>
        private Vector3 startAnchor = Vector3.zero;

        public override void BeginDrag(PointerEventData _eventData, params object[] _args)
        {
            if (_args != null)
            {
                if (_args.Length == 1 && _args[0] is GameObject)
                {
                    var transform = (_args[0] as GameObject).transform;
                    if (transform is RectTransform)
                    {
                        var rect = transform as RectTransform;
                        var pos = (Vector3) _eventData.position;
                        // Screen-space offset: a pointer at (300, 200) over a rect at (250, 180)
                        // stores (50, 20, 0), and Drag then places the rect at the pointer minus
                        // (50, 20).
                        startAnchor = pos - rect.position;
                        startAnchor.z = 0;
                    }
                    else
                    {
                        // World-space offset between the pointer's projected point and the object.
                        startAnchor = Camera.main.ScreenToWorldPoint(_eventData.position) - transform.position;
                    }
                }
            }

            base.BeginDrag(_eventData, _args);
        }

        public override void Drag(PointerEventData _eventData, params object[] _args)
        {
            if (_args != null)
            {
                if (_args.Length == 1 && _args[0] is GameObject)
                {
                    var onScreen = Camera.main.ScreenToWorldPoint(_eventData.position);
                    var go = _args[0] as GameObject;
                    var transform = go.transform;
                    if (transform is RectTransform)
                    {
                        var pos = (Vector3) _eventData.position;
                        transform.position = pos - startAnchor;
                    }
                    else
                    {
                        go.transform.position = onScreen - startAnchor;
                    }
                }
            }

            base.Drag(_eventData, _args);
        }
    }
}
