/*
 * Reads and sets the current style, a type nested in ControlPanelInputPipeController.
 */
namespace TalreLin.School.Core.Menus.ControlPanel.Interface
{
	public interface IControlPanelInputStyleController
    {
        ControlPanelInputPipeController.Style CurrentStyle { get; }
        void SetStyle(ControlPanelInputPipeController.Style style);
    }
}
