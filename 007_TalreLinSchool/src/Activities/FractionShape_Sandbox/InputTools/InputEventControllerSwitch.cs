/*
 * Input tool that switches a shape into editing. SelectObjects offers the EditableShape found
 * under the pressed root, and a click calls Edit on it after the base Clicked handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputTools
{
    public class InputEventControllerSwitch : InputEventControllerMono
    {
        /// <summary>
        /// Returns the shape only when the arguments hold exactly one EditableShape. Otherwise it
        /// returns null, and Clicked does nothing beyond the base call.
        /// </summary>
        private EditableShape GetEditableShapeTools(params object[] _args)
        {
            EditableShape editableShape = null;
            if (_args != null)
            {
                if (_args.Length == 1 && _args[0] is EditableShape)
                {
                    editableShape = _args[0] as EditableShape;
                }
            }

            return editableShape;
        }

        public override object[] SelectObjects(GameObject _root)
        {
            object[] objects = null;
            var editable = _root.GetComponentRecu<EditableShape>();
            if (editable)
            {
                objects = new object[1] {editable};
            }

            return objects;
        }

        public override void Clicked(PointerEventData _eventData, params object[] _args)
        {
            base.Clicked(_eventData, _args);
            var editable = GetEditableShapeTools(_args);
            if (editable != null)
            {
                editable.Edit();
            }
        }
    }
}
