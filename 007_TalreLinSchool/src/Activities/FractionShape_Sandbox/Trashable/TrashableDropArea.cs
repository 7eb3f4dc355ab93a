/*
 * Collider2D drop area that trashes objects dropped onto it, but only when the drop comes from the
 * move input tool and the object carries a Trashable found by GetComponentRecu.
 */
using UnityEngine;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.Trashable
{
    public class TrashableDropArea : InputEventCollider2DDropArea
    {
        protected override void DropedInArea(IInputEventController _eventHandler, GameObject _goDroped)
        {
            if (_eventHandler is InputTools.InputEventControllerMove && _goDroped != null)
            {
                var trashable = _goDroped.GetComponentRecu<Trashable>();
                if (trashable != null)
                {
                    trashable.Trash();
                }
            }
        }
    }
}
