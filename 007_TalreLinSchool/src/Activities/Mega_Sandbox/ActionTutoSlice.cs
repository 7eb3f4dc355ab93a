/*
 * Plays a tutorial hand that shows a slice gesture across a Nums object. StartAction places the
 * hand left of the target and builds a series of steps: show, press, wait, move right, wait,
 * release and hide. Update_LL then forwards each tick to that series and returns its result, so
 * StartAction must run before Update_LL.
 */
using TalreLin.School.Activities.Slash;
using TalreLin.School.Core.Tools.Nums.Scripts;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.Mega_Sandbox {
    public class ActionTutoSlice : ActionTutobase {
        GameObject m_HandAnim;
        Nums m_NumsToSlice;
        float m_Speed;
        float m_RepeatTime;
        ActionSerie m_AS;

        public ActionTutoSlice(GameObject _HandAnim, Nums _NumsToSlice, [Inject(Optional = true)] float _repeatTime = 2f, [Inject(Optional = true)] float _speed = 1f) : base(_HandAnim) {
            m_HandAnim = _HandAnim;
            m_NumsToSlice = _NumsToSlice;
            m_Speed = _speed;
            m_RepeatTime = _repeatTime;
        }

        public override void StartAction() {
            base.StartAction();

            m_AS = new ActionSerie();

            Vector3 offset = new Vector3(-1f, -1.1f, 0f);
            // The hand starts at the target plus (-3, Value*0.5-1.1, -0.1) and slides to the
            // target plus (2, Value*0.5, -0.1). For Value 4 that is (-3, 0.9) to (2, 2), so the
            // stroke rises slightly as it crosses the number.
            m_HandAnim.transform.position = m_NumsToSlice.transform.position + offset + new Vector3(-2f, m_NumsToSlice.Value * 0.5f, -0.1f);
            Vector3 offsetSlide = m_NumsToSlice.transform.position + new Vector3(2f, m_NumsToSlice.Value * 0.5f, -0.1f);

            m_AS.AddAction(new ActionTutoAD(m_HandAnim, true));
            m_AS.AddAction(new ActionTutoClicDownUp(m_HandAnim, true));
            m_AS.AddAction(new ActionWait(0.3f));
            m_AS.AddAction(new ActionTutoMove(m_HandAnim, offsetSlide, m_Speed));
            m_AS.AddAction(new ActionWait(0.3f));
            m_AS.AddAction(new ActionTutoClicDownUp(m_HandAnim, false));
            m_AS.AddAction(new ActionTutoAD(m_HandAnim, false));

            m_AS.StartAction();
        }
       

        public override bool Update_LL() {
            base.Update_LL();
            return m_AS.Update_LL();
        }
    }
}
