/*
 * After the base PlayAnim runs, sets the animation object's local x between XStart and XEnd. The
 * value comes from Easing.QuadInOut applied to DateTimeUtil.TimeInsidePeriod for the current time.
 * Scale is reset on each call, with x set to -1 when XStart is greater than XEnd.
 */
namespace TalreLin.School.Activities.Time_MiniGame.StageSet.Jojo {
    using System;
    using DateTimeUtil = global::TalreLin.School.Activities.Time_MiniGame.DateTime.DateTimeUtil;
    using UnityEngine;

    using VALROVIA.Core.Math;

    public class JojoAnimProtoBike : JojoAnimProto {
        private readonly float XStart;
        private readonly float XEnd;

        private readonly float m_Period;

        public JojoAnimProtoBike(string _AnimDirectory, float _XStart, float _XEnd, float _Period) : base(_AnimDirectory) {
            this.XStart = _XStart;
            this.XEnd = _XEnd;

            this.m_Period = _Period;
        }

        public override void PlayAnim(ref Vector3 _Pos, System.DateTime _T, System.DateTime _TStart, float _TLength) {
            // The base call gets the constructor's period, while the position below uses the
            // caller's _TLength.
            base.PlayAnim(ref _Pos, _T, _TStart, m_Period);

            float f = Easing.QuadInOut(
                DateTimeUtil.TimeInsidePeriod(_T, _TStart, _TLength),
                XStart, XEnd, 1f
            );

            Vector3 pos = m_AnimDirectory.transform.localPosition;
            pos.x = f;
            for (int i = 0; i < m_LFrame.Count; i++) {
                m_AnimDirectory.transform.localPosition = pos;
            }

            Vector3 scale = Vector3.one;
            if (XStart > XEnd) {
                scale.x = -1f;
            }
            m_AnimDirectory.transform.localScale = scale;
        }
    }
}
