/*
 * Five snap directions, up, left, down, right and middle, valued 0 to 4.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.Model
{
    public enum SnapOrientation
    {
        UP, LEFT, DOWN, RIGHT, MIDDLE
    }
}
