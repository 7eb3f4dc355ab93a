/*
 * Exposes the line's input callbacks as settable delegate properties rather than events, so
 * assigning one with = replaces every handler already there. Pinch handlers receive the
 * IPinchController; pointer and drag handlers receive PointerEventData, with a separate callback
 * for a cancelled drag.
 */
using System;
using UnityEngine.EventSystems;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// Pointer and pinch events on the line, each carrying the line itself.
    /// </summary>
    public interface INumberLineInputsTracker
    {
        Action<INumberLine, IPinchController> OnNumberLineBeginPinch { get; set; }
        Action<INumberLine, IPinchController> OnNumberLinePinch { get; set; }
        Action<INumberLine, IPinchController> OnNumberLineEndPinch { get; set; }
        Action<INumberLine, PointerEventData> OnNumberLinePointerDown { get; set; }
        Action<INumberLine, PointerEventData> OnNumberLineClicked { get; set; }
        Action<INumberLine, PointerEventData> OnNumberLineBeginDrag { get; set; }
        Action<INumberLine, PointerEventData> OnNumberLineDrag { get; set; }
        Action<INumberLine, PointerEventData> OnNumberLineEndDrag { get; set; }
        Action<INumberLine, PointerEventData> OnNumberLineCancelDrag { get; set; }
    }
}
