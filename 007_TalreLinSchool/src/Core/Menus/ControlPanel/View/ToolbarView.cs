using System.Linq;
using System.Collections.Generic;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Menus.ControlPanel.View
{
    /// <summary>
    /// Keeps the most recently shown tool on top. Whenever a child view becomes visible, it is
    /// moved to the last sibling position, which draws it above the others in a UI hierarchy.
    /// </summary>
    public class ToolbarView : valrovia.ViewSystem.View
    {
        List<valrovia.ViewSystem.View> tools;

        public override void Start()
        {
            base.Start();
            // GetComponentsInChildren also returns this object's own View, hence the filter.
            // Children that are inactive or added after Start are not tracked.
            tools = GetComponentsInChildren<valrovia.ViewSystem.View>().Where(v => v != this).ToList();
            tools.ForEach(
                tool => tool.OnVisibleChange += OnToolVisibleChange
            );
        }

        void OnToolVisibleChange(IView view)
        {
            var v = view as valrovia.ViewSystem.View;
            if (!v.Visible)
            {
                return;
            }

            v.transform.SetAsLastSibling();
        }
    }

}
