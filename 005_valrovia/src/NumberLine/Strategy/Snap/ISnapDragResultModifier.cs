/*
 * Interface that changes a snap result in place, with an on/off switch.
 */
namespace VALROVIA.NumberLine.Strategy.Snap
{
    public interface ISnapDragResultModifier
    {
        bool ModifierEnabled { get; set; }

        void ModifyData(ref SnapDragResult _snapDragResult);
    }
}
