/*
 * Animates an item released from the hand into its resting place on a tray. The constructor
 * chooses the target: the nearest compatible tray position, plus a small random nudge along and
 * across the hand-to-item direction. That point is snapped back inside the tray, then pushed away
 * from any nearby zero-value item. Update_LL eases scale toward 1, rotation toward 0 and local x/y
 * toward the target over 0.75 s. It stops early if the item is grabbed again, and EndAction snaps
 * all three to their final values.
 */
using System.Collections.Generic;
using VALROVIA.Core.Math;
using UnityEngine;

namespace VALROVIA.Basket
{

    public class BkActionHandMoveAfterRelease : ActionBase
    {
        private BkItemBase m_Item;
        private float m_StartTime;

        private Vector3 m_PosStart;
        private Vector3 m_PosEnd;
        private float m_AngleStart;
        private float m_StartScale;

        // Variables inspecteurs
        private float Duration = 0.75f;

        public BkActionHandMoveAfterRelease(BkItemBase Item, Vector3 m_HandPos, List<BkTray> m_LCompatibleTray)
        {
            m_Item = Item;

            Vector3 FinalPos = m_Item.GetPos();
            FinalPos = BkTrayMgr.FindNearestCompatiblePos(m_LCompatibleTray, FinalPos);
            // The tray is looked up from the chosen compatible position, so the later snapping and
            // spacing use that tray.
            BkTray Tray = BkLevel.Inst.m_TrayMgr.FindTray(FinalPos);

            // Petite perturbation
            Vector2 LastDir = FinalPos - m_HandPos;
            // With no usable direction, the nudge is uniform on both axes.
            if (LastDir.magnitude < 0.001f)
            {
                FinalPos = FinalPos + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0.0f);
            }
            else
            {
                Vector2 DirNorm = LastDir / LastDir.magnitude;
                Vector2 PerpenDirNorm = VectorUtil.Perpendicular(DirNorm);
                // Along the drop direction the nudge ranges from -0.1 to 0.2, so it leans forward;
                // across it, the nudge is ±0.1.
                FinalPos = FinalPos + (Vector3)DirNorm * Random.Range(-0.1f, 0.2f) + (Vector3)PerpenDirNorm * Random.Range(-0.1f, 0.1f);
            }

            // Snaps back inside the tray, since the nudge may have pushed the point out of it.
            FinalPos = Tray.FindNearestGlobalInternPos(FinalPos);

            FinalPos = AvoidNegativ(Tray, Item, FinalPos);


            m_PosStart = m_Item.GetLocalPos();
            // Converts the world target to local space by subtracting the item's current
            // world-minus-local offset, which treats the parent as a pure translation.
            m_PosEnd = FinalPos - (m_Item.GetPos() - m_Item.GetLocalPos());
            // Depth follows y: local y=2 gives z=-0.98, so lower items get a smaller z.
            m_PosEnd.z = -1 + m_PosEnd.y * 0.01f;

            m_AngleStart = m_Item.m_GO.transform.eulerAngles.z;
            m_StartScale = m_Item.m_GO.transform.localScale.x;
        }

        /// <summary>
        /// If the nearest other item within 0.5 has value 0 and lies closer than 0.35, Pos is
        /// pushed 0.35 further away from it along their line. For example, an item at (0,0) with
        /// Pos at (0.1,0) gives (0.45,0). If the two coincide, Pos moves 0.3 on both x and y.
        /// </summary>
        Vector3 AvoidNegativ(BkTray _tray, BkItemBase _Item, Vector3 Pos)
        {
            BkItemBase Item = _tray.m_TrayItemMgr.FindNearest(Pos, 0.5f, _Item);
            if (Item != null && Item.m_Value == 0)
            {
                Vector3 ItemPos = Item.GetPos();

                Vector2 LastDir = Pos - ItemPos;
                if (LastDir.magnitude < 0.001f)
                {
                    Pos = Pos + new Vector3(Random.Range(0.3f, 0.3f), Random.Range(0.3f, 0.3f), 0.0f);
                }
                else if (LastDir.magnitude < 0.35f)
                {
                    Vector2 DirNorm = LastDir / LastDir.magnitude;
                    Pos = Pos + (Vector3)DirNorm * 0.35f;
                }
            }
            return Pos;
        }

        public override void StartAction()
        {
            m_StartTime = Time.time;
        }

        public override bool Update_LL()
        {
            if (m_Item == null)
                return false;

            float CurrentTime = Time.time - m_StartTime;
            // Ends when the time is up or the item is back in the hand; in either case EndAction
            // snaps the item to its final pose.
            if (Time.time - m_StartTime > Duration || m_Item.m_IsInHand == true)
            {
                EndAction();
                return false;
            }


            // Holds the distance from the start scale to 1, so the scale tween ends at exactly 1.
            float CurrentScale = 1.0f - m_StartScale;
            float ResultScale = Interpolation.Interpolate(m_StartScale, m_StartScale + CurrentScale, CurrentTime, Duration, VALROVIA.Core.Math.Ease.OutElastic);
            m_Item.m_GO.transform.localScale = new Vector3(ResultScale, ResultScale, 1.0f);

            // Euler z comes in the range 0..360; mapping values above 180 to negatives makes the
            // turn back to 0 go the short way, so 350 becomes -10.
            if (m_AngleStart > 180.0f)
                m_AngleStart -= 360.0f;
            float AngleDif = 0 - m_AngleStart;
            float ResultAngle = Interpolation.Interpolate(m_AngleStart, m_AngleStart + AngleDif, CurrentTime, Duration, VALROVIA.Core.Math.Ease.OutBack);
            m_Item.m_GO.transform.eulerAngles = new Vector3(0.0f, 0.0f, ResultAngle);

            float ratio = CurrentTime / Duration;
            float InterpRatio = Interpolation.Interpolate(0f, 1f, ratio, Duration, VALROVIA.Core.Math.Ease.OutBack);
            Vector3 Pos = new Vector3(
                m_PosStart.x * (1.0f - InterpRatio) + m_PosEnd.x * InterpRatio,
                m_PosStart.y * (1.0f - InterpRatio) + m_PosEnd.y * InterpRatio,
                m_PosStart.z * (1.0f - 1.0f) + m_PosEnd.z * 1.0f
            );

            m_Item.m_GO.transform.localPosition = Pos;
            return true;
        }

        public override void EndAction()
        {
            if (m_Item == null)
                return;

            m_Item.m_GO.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            m_Item.m_GO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_Item.m_GO.transform.localPosition = m_PosEnd;
        }

    }
}
