/*
 * A tagged value with a unit, readable as float and as int, with a decimal precision and a setter
 * whose maximum defaults to 1000.
 */
using UnityEngine;

namespace TalreLin.School.Core.Valuables.Scripts
{
    public interface IValuable : IUnitable, ITaggeable
    {
        float Value { get; }
        int IntValue { get; }

        int DecimalPrecision { get; set; }

        void SetValue(float _value, float _valueMax = 1000);
    }

}
