/*
 * Abstract cancelable validator whose ValidatePoint hands back the drag result step by step as an
 * enumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    public abstract class SnapPointValidator : Cancelable, ISnapPointValidator
    {
        public abstract IEnumerator<SnapDragResult> ValidatePoint(SnapDragResult _snapDragResult);
    }
}
