/*
 * Serializable display styles MULT, ADD, DOTS and APPLE, valued 0 to 3.
 */
using System;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer
{
    [Serializable]
    public enum SushiDisplayerType
    {
        MULT, ADD, DOTS, APPLE
    }
}
