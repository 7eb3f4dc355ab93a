/*
 * A clickable number source with a click event, a pipeType, a numeric-input flag, and two creation
 * paths: one from an input value and one from a click.
 */
using System;
using TalreLin.School.Core.Tools.Nums.NoomFence;
using UnityEngine;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts;

namespace TalreLin.School.Core.Tools.Pipes2D
{
    public interface IPipe
    {
        event Action<IPipe> onClick;
        Type pipeType { get; }
        bool UseNumericalInput { get; }
        void CreateNumsByInput(int val);
        void CreateNumByClick();
    }
}
