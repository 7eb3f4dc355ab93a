/*
 * Input tool that deletes on press. SelectObjects offers the Trashable found under the pressed
 * root, and PointerDown calls its Trash method right after the base handling, with no drag or
 * click needed.
 */
using TalreLin.School.Activities.FractionShape_Sandbox.Trashable;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputTools
{
    public class InputEventControllerTrash : InputEventControllerMono
    {
        /// <summary>
        /// The class name is qualified with the Trashable namespace because the namespace and the
        /// class share the same name.
        /// </summary>
        private Trashable.Trashable GetTrashable(params object[] _args)
        {
            Trashable.Trashable trashable = null;
            if (_args != null)
            {
                if (_args.Length == 1 && _args[0] is Trashable.Trashable)
                {
                    trashable = _args[0] as Trashable.Trashable;
                }
            }

            return trashable;
        }

        public override object[] SelectObjects(GameObject _root)
        {
            object[] objects = null;
            var trashable = _root.GetComponentRecu<Trashable.Trashable>();
            // A root with no Trashable produces null, so nothing is offered for it.
            if (trashable)
            {
                objects = new object[1] {trashable};
            }

            return objects;
        }

        public override void PointerDown(PointerEventData _eventData, params object[] _args)
        {
            base.PointerDown(_eventData, _args);
            var trash = GetTrashable(_args);
            if (trash != null)
            {
                trash.Trash();
            }
        }
    }
}
