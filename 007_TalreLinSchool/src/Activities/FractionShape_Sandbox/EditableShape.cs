/*
 * Starts its serialized editing-tools object hidden on Awake, and each Edit call flips it between
 * shown and hidden.
 */
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Tools.Poubelle;
using UnityEngine;

namespace TalreLin.School.Activities.FractionShape_Sandbox
{
    public class EditableShape : MonoBehaviour
    {
        [SerializeField] private GameObject editingTools;
        private bool     editToolsOn;

        private void Awake()
        {
            DisplayEditingTools(false);
        }

        public virtual void Edit()
        {
            DisplayEditingTools(!editToolsOn);
        }

        protected virtual void DisplayEditingTools(bool _value)
        {
            // The flag is stored first so that the next Edit toggle reads the state that was just
            // applied.
            editToolsOn = _value;
            editingTools.SetActive(editToolsOn);
        }
    }
}
