/*
 * Two-finger pinch state: whether a pinch is under way, its start and current data, its delta and
 * force, and callbacks for its begin, progress and end.
 */
using System;

namespace VALROVIA.NumberLine
{
    public interface IPinchController
    {
        bool PinchStarted { get; }
        PinchData StartPinchData { get; }
        PinchData CurrentPinchData { get; }
        float Delta { get; }
        float Force { get; }

        Action<IPinchController> OnBeginPinch { get; set; }
        Action<IPinchController> OnPinch { get; set; }
        Action<IPinchController> OnEndPinch { get; set; }
    }
}
