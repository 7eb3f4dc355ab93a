/*
 * Drag tool that resizes a CircleFractionable by how far the pointer moves away from or toward its
 * centre. SelectObjects wraps the circle found under the root in a one-element array, the only
 * argument shape GetCircle accepts. BeginDrag records the starting diameter and pointer distance.
 * Drag adds the scaled change in that distance to the starting diameter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.FractionTool.Circle;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputTools
{
    public class InputEventControllerCircleSizer : InputEventControllerMono
    {
        [SerializeField] private float treshold;

        private Vector3 startAncor = Vector3.zero;
        private float   startDiameter;
        private float   startLenght;
        public  float   scaleFactor = 1;


        private CircleFractionable GetCircle(params object[] _args)
        {
            CircleFractionable cf = null;

            if (_args != null && _args.Length == 1 && _args[0] is CircleFractionable)
            {
                cf = _args[0] as CircleFractionable;
            }

            return cf;
        }

        public override object[] SelectObjects(GameObject _root)
        {
            object[] res = null;
            var      cf  = _root.GetComponentRecu<CircleFractionable>();
            if (cf != null)
            {
                res    = new object[1];
                res[0] = cf;
            }

            return res;
        }

        public override void BeginDrag(PointerEventData _eventData, params object[] _args)
        {
            base.BeginDrag(_eventData, _args);
            var circle = GetCircle(_args);

            if (circle != null)
            {
                // Offset from the circle centre to the pointer in world space with z dropped, so
                // startLenght is the pointer's planar radius; if no circle is found, the previous
                // start values stay.
                startAncor   = Camera.main.ScreenToWorldPoint(_eventData.position) - circle.transform.position;
                startAncor.z = 0;
                startDiameter = circle.Diameter;
                startLenght  = Vector3.Magnitude(startAncor);
            }
        }

        public override void Drag(PointerEventData _eventData, params object[] _args)
        {
            var circle = GetCircle(_args);

            if (circle != null)
            {
                var currentAncor = Camera.main.ScreenToWorldPoint(_eventData.position) - circle.transform.position;
                currentAncor.z = 0;

                var dl = (Vector3.Magnitude(currentAncor) - startLenght) * scaleFactor; //difference en diameter
                if (treshold > 0)
                {
                    // Snaps the change to multiples of treshold: dl 1.3 with treshold 0.5 gives
                    // 2.6, which rounds to 3, so dl becomes 1.5; a treshold of 0 or less means no
                    // snapping.
                    var div = Mathf.RoundToInt(dl / treshold);
                    dl = treshold * div;
                }

               var newDiameter = startDiameter + dl;
              circle.SetDiameter(newDiameter);
            }
        }
    }
}
