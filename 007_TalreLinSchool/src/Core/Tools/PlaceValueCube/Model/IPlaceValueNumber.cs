/*
 * A number held as integer values per place: get, set, add and test each place, read the total as
 * a double, clear it, format a range of places, and compare for equality.
 */
using System;
using System.Collections.Generic;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Model
{
    public interface IPlaceValueNumber : IEquatable<IPlaceValueNumber>
    {
        IEnumerable<PlaceValue> PlaceValues { get; }

        PlaceValue GetPlaceValue(int place);
        int GetValue(int place);
        void SetValue(int place, int value);
        void AddValue(int place, int value);
        bool ContainsValue(int place);

        double GetValue();

        void Clear();

        string ToString(int minPlace, int maxPlace);
    }
}
