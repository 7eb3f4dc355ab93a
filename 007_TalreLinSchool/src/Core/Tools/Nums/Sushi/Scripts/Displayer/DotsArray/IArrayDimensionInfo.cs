/*
 * A text-displaying view for one array dimension, with an anchor, an offset, an integer array
 * size, and an onArraySizeChange event that carries the view itself.
 */
using System;
using TalreLin.School.Core.Tools.TextDisplayer;
using UnityEngine;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray
{
    public interface IArrayDimensionInfo : ITextDisplayer, IView
    {
        event Action<IArrayDimensionInfo> onArraySizeChange;
        DotsArray.DotsArrayDimensionAnchor Anchor { get; set; }
        Vector2 Offset { get; set; }
        Vector2Int ArraySize { get; set; }
    }
}
