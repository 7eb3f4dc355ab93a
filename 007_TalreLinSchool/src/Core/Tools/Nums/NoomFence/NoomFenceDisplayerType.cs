/*
 * Serializable fence display styles NOOMS, DOTS and LASER, valued 0 to 2.
 */
using System;

namespace TalreLin.School.Core.Tools.Nums.NoomFence
{
    [Serializable]
    public enum NoomFenceDisplayerType
    {
        NOOMS, DOTS, LASER
    }
}
