/*
 * Shows a tutorial hand that moves from a fixed viewport point to one scene transform and then
 * taps it twice. During the taps, a GUIAnchorForceFollowTransform added to the hand keeps it over
 * the target as the target moves. The last step destroys that component and resets the launch and
 * timer fields while the tutorial is not marked understood.
 */
using UnityEngine;
using VALROVIA.Basket;
using VALROVIA.Tuto;

namespace VALROVIA.Basket {
    public class BkTutoClicPosition : BkTutoBase {

        public Transform m_TargetToClic;

        public override bool IsLaunchable() {
            if (!base.IsLaunchable()) return false;

            if (m_TargetToClic == null) return false;
            if (!m_TargetToClic.gameObject.activeInHierarchy) return false;

            return true;
        }

        public void SetTarget(Transform t) {
            // The first target assigned wins; later calls do nothing while a target is held.
            if (m_TargetToClic != null) return;

            m_TargetToClic = t;
        }

        public override ActionBase ComputeAction() {
            //positions
            Vector3 source = new Vector3(0.3f, 0.6f, 1f);
            // Relies on IsLaunchable having confirmed the target is non-null and active.
            Vector3 dest = m_TargetToClic.position;
            dest = Camera.main.WorldToViewportPoint(dest);
            dest.z = 0.5f;


            // Update the positon of the hand
            m_Hand.GetComponent<GUIAnchor>().m_ViewportPosition = source;
            m_Hand.GetComponent<GUIAnchor>().RefreshPos();

            //init actions
            ActionSerie actions = new ActionSerie();

            actions.AddAction(new ActionTutoAD(m_Hand, true));

            // Source to dest
            actions.AddAction(new BkActionTutoMoveAnchor(m_Hand, source, dest, .5f));

            var action1 = new ActionDelegate();

            // Added only when this step starts, after the move has ended, so following begins
            // where the move stopped.
            action1.StartActionEvent += () => m_Hand.AddComponent<GUIAnchorForceFollowTransform>().m_ToFollow = m_TargetToClic.gameObject;
            actions.AddAction(action1);

            // Clic
            actions.AddAction(new ActionTutoClicDownUp(m_Hand, true));
            // Press, wait, release, done twice with half-second waits, so the tap is shown as a
            // double click.
            actions.AddAction(new ActionWait(.5f));
            actions.AddAction(new ActionTutoClicDownUp(m_Hand, false));
            actions.AddAction(new ActionWait(.5f));
            actions.AddAction(new ActionTutoClicDownUp(m_Hand, true));
            actions.AddAction(new ActionWait(.5f));
            actions.AddAction(new ActionTutoClicDownUp(m_Hand, false));

            actions.AddAction(new ActionTutoAD(m_Hand, false));

            var action = new ActionDelegate();
            action.StartActionEvent += () => {
                // Removes the follow component, so the hand's anchor stops tracking the target
                // before the next run places it at the start point again.
                Destroy(m_Hand.GetComponent<GUIAnchorForceFollowTransform>());
                // only repeat if user doesn't understand
                if (!m_PersitantData.m_IsUnderstood) {
                    isLaunched = false;
                    m_Timer = m_TimeRepeat;
                    m_TimeStamp = Time.time;
                }
            };
            actions.AddAction(action);

            return actions;
        }
    }
}
