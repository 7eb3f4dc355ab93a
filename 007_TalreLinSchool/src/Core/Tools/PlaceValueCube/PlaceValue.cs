using System;

namespace TalreLin.School.Core.Tools.PlaceValueCube
{
    /// <summary>
    /// One digit of a number: how many units of 10^place it holds.
    /// </summary>
    [Serializable]
    public struct PlaceValue
    {
        public int place;
        public int value;

        public PlaceValue(int place, int value)
        {
            this.place = place;
            this.value = value;
        }
    }
}
