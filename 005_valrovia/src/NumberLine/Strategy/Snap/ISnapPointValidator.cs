/*
 * Interface that checks a snap result and yields results through an enumerator.
 */
using System.Collections.Generic;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    public interface ISnapPointValidator
    {
        IEnumerator<SnapDragResult> ValidatePoint(SnapDragResult _snapDragResult);
    }
}
