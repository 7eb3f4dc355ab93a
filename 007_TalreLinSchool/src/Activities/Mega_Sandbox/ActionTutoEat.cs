/*
 * Plays a tutorial gesture that shows moving from one Nums object to another. StartAction places
 * the hand next to the source and queues a fixed chain of sub-actions in an ActionSerie:
 * ActionTutoAD(true), a click, a pause, a move to the target, a pause, a release click, then
 * ActionTutoAD(false). Update_LL advances that chain each frame. The chain only exists after
 * StartAction, so Update_LL must not run before it.
 */
using UnityEngine;

namespace TalreLin.School.Activities.Mega_Sandbox {
public class ActionTutoEat : ActionTutobase
{
    private readonly GameObject m_HandAnim;
    private readonly TalreLin.School.Core.Tools.Nums.Scripts.Nums m_NumsToTake;
    private readonly TalreLin.School.Core.Tools.Nums.Scripts.Nums m_NumsEater;
    private readonly float m_Speed;

    public ActionTutoEat(GameObject _Hand, TalreLin.School.Core.Tools.Nums.Scripts.Nums _NumsToTake, TalreLin.School.Core.Tools.Nums.Scripts.Nums _NumsEater, float _repeatTime = 2, float _speed = 1): base(_Hand)
    {
        m_HandAnim = _Hand;
        m_NumsToTake = _NumsToTake;
        m_NumsEater = _NumsEater;
        m_Speed = _speed;
    }

    private ActionSerie m_AS;

    public override void StartAction()
    {
        base.StartAction();

        m_AS = new ActionSerie();

        var wPos = new Vector3(-1.0f, -1.1f);
        // The start point rises with the source's Value. With Value 3 the hand sits at the source
        // position plus (-1, 0.4, -0.1). The -0.1 on z puts it in front of the numbers.
        m_HandAnim.transform.position = m_NumsToTake.transform.position + wPos + new Vector3(0, m_NumsToTake.Value * 0.5f, -0.1f );

        // The target height grows with the eater's Value. With Value 4 the hand moves to the eater
        // position plus (0, 3.5, -0.1).
        var destination = m_NumsEater.transform.position + new Vector3(0, m_NumsEater.Value - 0.5f, -0.1f);


        m_AS.AddAction(new ActionTutoAD(m_HandAnim, true ));
        m_AS.AddAction(new ActionTutoClicDownUp(m_HandAnim, true));

        m_AS.AddAction(new ActionWait(0.3f));

        m_AS.AddAction(new ActionTutoMove(m_HandAnim, destination  , m_Speed));

        m_AS.AddAction(new ActionWait(0.3f));

        m_AS.AddAction(new ActionTutoClicDownUp(m_HandAnim, false));

        m_AS.AddAction(new ActionTutoAD(m_HandAnim, false));

        m_AS.StartAction();
    }



    public override bool Update_LL()
    {
        base.Update_LL();
        // The result comes only from the series, so this action reports whatever the ActionSerie
        // reports for completion.
        return m_AS.Update_LL();
    }



}
}
