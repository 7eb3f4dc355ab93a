/*
 * A pipe that is also a button, with an integer value and place, its Transform, events for
 * creation by click and by input, and an active toggle.
 */
using System;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Pipes2D
{
    public interface IPipeButton : IPipe
    {
        int Value { get; }
        int Place { get; }

        Transform Transform { get; }

        event Action<IPipeButton> onCreateByClick;
        event Action<IPipeButton, int> onCreateByInput;

        void SetActive(bool active);
    }
}
