using UnityEngine;

/// <summary>
/// The tutorial hand taps: press, a short hold, release.
/// </summary>
public class ActionTutoClic : ActionSerie
{
    public ActionTutoClic(GameObject _hand)
    {
        AddAction(new ActionTutoClicDownUp(_hand, true));
        AddAction(new ActionWait(0.2f));
        AddAction(new ActionTutoClicDownUp(_hand, false));
    }
}
