/*
 * A block's integer value, vertical and X flags, and its snap orientation.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.Model
{
    public interface IModelBlock
    {
        int ModelValue { get; }
        bool IsVertical { get; }
        bool IsX { get; }
        SnapOrientation SnapOrientation { get; }
    }
}
