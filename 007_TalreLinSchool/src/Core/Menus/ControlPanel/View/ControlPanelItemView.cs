using valrovia.ViewSystem;

namespace TalreLin.School.Core.Menus.ControlPanel.View
{
    /// <summary>
    /// Base control panel item. It initializes the view in Awake, and its empty Start override
    /// skips the base View Start.
    /// </summary>
    public class ControlPanelItemView : valrovia.ViewSystem.View
    {
        /// <summary>
        /// Always returns true; setting it has no effect unless a subclass overrides it.
        /// </summary>
        public virtual bool Interactable { get => true; set { } }

        public virtual void Awake()
        {
            Initialize(!invisibleOnStart && visible);
        }

        public override void Start()
        {

        }
    }

}
