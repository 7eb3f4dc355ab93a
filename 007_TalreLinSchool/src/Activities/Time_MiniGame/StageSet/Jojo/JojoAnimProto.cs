namespace TalreLin.School.Activities.Time_MiniGame.StageSet.Jojo {
    using System.Collections.Generic;
    using DateTimeUtil = global::TalreLin.School.Activities.Time_MiniGame.DateTime.DateTimeUtil;
    using UnityEngine;

    /// <summary>
    /// A frame animation of Jojo driven by the game clock: the scene object named by the directory holds one child
    /// per frame, and the frame shown is the one the time has reached in the period.
    /// </summary>
    public class JojoAnimProto {
        protected GameObject m_AnimDirectory;
        protected List<GameObject> m_LFrame = new List<GameObject>();

        public JojoAnimProto(string _AnimDirectory) {
            m_AnimDirectory = GameObject.Find(_AnimDirectory);
            foreach (Transform frame in m_AnimDirectory.transform) {
                m_LFrame.Add(frame.gameObject);
            }
        }

        /// <summary>
        /// Shows the frame of time _T in the period of _TLength seconds begun at _TStart, and gives the animation's
        /// position.
        /// </summary>
        public virtual void PlayAnim(ref Vector3 _Pos, System.DateTime _T, System.DateTime _TStart, float _TLength) {
            int shown = Mathf.Min((int)(DateTimeUtil.TimeInsidePeriod(_T, _TStart, _TLength) * m_LFrame.Count), m_LFrame.Count - 1);
            for (int i = 0; i < m_LFrame.Count; i++) {
                m_LFrame[i].SetActive(i == shown);
            }
            _Pos = m_AnimDirectory.transform.position;
        }
    }
}
