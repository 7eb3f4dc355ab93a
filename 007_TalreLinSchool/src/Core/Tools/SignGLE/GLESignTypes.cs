/*
 * Comparison signs valued like a sign result, Less as -1, Equals as 0 and Greater as 1, so a
 * Math.Sign result casts directly.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Core.Tools.SignGLE
{
    [Serializable]
    public enum GLESignTypes
    {
        Less = -1, Equals = 0, Greater = 1
    }
}
