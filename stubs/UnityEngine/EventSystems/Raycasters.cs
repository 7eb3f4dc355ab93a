// Stand-in for the Unity engine (UnityEngine.EventSystems): raycasters finding what lies under a screen point.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : MonoBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    // 3D colliders under the pointer, through the camera this sits on (else the main camera), on the layers of eventMask.
    public class PhysicsRaycaster : BaseRaycaster
    {
        public LayerMask eventMask { get; set; } = -1;

        public override Camera eventCamera => GetComponent<Camera>() ?? Camera.main;

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = eventCamera;
            if (cam == null) return;
            foreach (var hit in Physics.RaycastAll(cam.ScreenPointToRay(eventData.position), cam.farClipPlane, eventMask))
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = hit.collider.gameObject, module = this, distance = hit.distance, screenPosition = eventData.position,
                });
        }
    }

    // 2D colliders under the pointer, nearest to the camera first.
    public class Physics2DRaycaster : PhysicsRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = eventCamera;
            if (cam == null) return;
            foreach (var hit in Physics2D.GetRayIntersectionAll(cam.ScreenPointToRay(eventData.position), cam.farClipPlane, eventMask))
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = hit.collider.gameObject, module = this, distance = hit.distance, screenPosition = eventData.position,
                });
        }
    }
}
