/*
 * Each frame, moves the GUIAnchor on the same object to a followed object's screen position. It
 * projects through the anchor's camera and keeps the anchor's current depth.
 */
using UnityEngine;
using VALROVIA.Basket;
using VALROVIA.Tuto;

namespace VALROVIA.Basket {
    public class GUIAnchorForceFollowTransform : MonoBehaviour {

        public GameObject m_ToFollow;

        private GUIAnchor m_Anchor;

        void Start() {
            // Requires a GUIAnchor on the same GameObject; Update dereferences it.
            m_Anchor = GetComponent<GUIAnchor>();
        }

        void Update() {
            if (m_ToFollow == null) return;

            // Update the anchor
            Vector3 p = m_ToFollow.transform.position;
            p = m_Anchor.m_Cam.WorldToViewportPoint(p);
            // Keeps the anchor's existing depth, because WorldToViewportPoint puts world distance
            // in z.
            p.z = m_Anchor.m_ViewportPosition.z;

            m_Anchor.m_ViewportPosition = p;
        }

    }
}
