using UnityEngine;
using VALROVIA.Core.Math;

/// <summary>
/// The tutorial hand slides in world space from where it is when the step starts to the
/// destination. The speed is a factor on a one-second move: 2 takes half a second.
/// </summary>
public class ActionTutoMove : ActionMoveGameObject
{
    public ActionTutoMove(GameObject _hand, Vector3 _destination, float _speed)
        : base(_hand, Ease.InOutQuad, _destination, 1f / _speed)
    {
    }
}
