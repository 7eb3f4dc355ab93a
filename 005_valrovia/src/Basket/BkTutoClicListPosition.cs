/*
 * Builds a tutorial hand animation that points at a list of scene transforms in turn. IsLaunchable
 * drops destroyed targets and requires every remaining one to be active in the hierarchy.
 * ComputeAction then converts each target's world position to main-camera viewport coordinates and
 * chains the steps into one ActionSerie: show the hand, move it from a fixed start point, press,
 * visit the remaining targets, release and hide. Its last step resets the launch and timer fields
 * while the tutorial is not marked understood.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.Basket;
using VALROVIA.Tuto;

namespace VALROVIA.Basket {
    public class BkTutoClicListPosition : BkTutoBase {
        public List<Transform> m_TargetToClic;

        public override bool IsLaunchable() {
            // Destroyed Unity objects compare equal to null, so this removes them before the count
            // check and the activeInHierarchy loop dereference them.
            m_TargetToClic.RemoveAll(x => x == null);

            if (m_TargetToClic.Count == 0) return false;

            // Any inactive target blocks the launch; the loop keeps scanning after a miss, but the
            // result is the same.
            bool targetActive = true;
            for (int i = 0; i < m_TargetToClic.Count; ++i) {
                if (!m_TargetToClic[i].gameObject.activeInHierarchy) {
                    targetActive = false;
                }
            }

            if (!base.IsLaunchable()) return false;

            return targetActive;
        }

        public void SetTarget(Transform t) {
            // Duplicates are ignored, so each transform is visited once per animation.
            if (m_TargetToClic.Contains(t)) return;

            m_TargetToClic.Add(t);
        }

        public void CleanTarget() {
            m_TargetToClic.Clear();
        }

        public override ActionBase ComputeAction() {
            //positions
            Vector3 source = new Vector3(0.3f, 0.6f, 1f);
            // Index 0 needs a non-empty list, which holds only if IsLaunchable passed first;
            // Camera.main must also exist.
            Vector3 dest = m_TargetToClic[0].position;
            dest = Camera.main.WorldToViewportPoint(dest);
            dest.z = 0.5f;


            // Update the positon of the hand
            m_Hand.GetComponent<GUIAnchor>().m_ViewportPosition = source;
            m_Hand.GetComponent<GUIAnchor>().RefreshPos();

            //init actions
            ActionSerie actions = new ActionSerie();

            actions.AddAction(new ActionTutoAD(m_Hand, true));
            actions.AddAction(new BkActionTutoMoveAnchor(m_Hand, source, dest, 0.5f));
            actions.AddAction(new ActionTutoClicDownUp(m_Hand, true));

            for (int i = 1; i < m_TargetToClic.Count; i++) {
                

                float speed;
                if (i < m_TargetToClic.Count) {
                     source = dest;

                    Vector3 dest2;
                    dest2 = m_TargetToClic[i].position;
                    dest2 = Camera.main.WorldToViewportPoint(dest2);
                    dest2.z = 0.5f;

                    dest = dest2;
                }
                // Derived from viewport distance: moving from (0.2, 0.3) to (0.5, 0.7) gives 0.5.
                // Both ends have z 0.5, so depth adds nothing.
                speed = Vector3.Distance(source, dest) * 1f;

                actions.AddAction(new BkActionTutoMoveAnchor(m_Hand, source, dest, speed));
            }

            actions.AddAction(new ActionWait(.5f));
            actions.AddAction(new ActionTutoClicDownUp(m_Hand, false));
            actions.AddAction(new ActionWait(0.5f));
            actions.AddAction(new ActionTutoAD(m_Hand, false));

            var action = new ActionDelegate();
            // Runs when the series reaches this step. If m_IsUnderstood is true, the launch fields
            // are left as they are.
            action.StartActionEvent += () => {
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
