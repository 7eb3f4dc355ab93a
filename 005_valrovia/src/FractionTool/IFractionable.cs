using System;

namespace VALROVIA.FractionTool
{
    /// <summary>
    /// Something holding a fraction that can be set and reports its changes.
    /// </summary>
    public interface IFractionable
    {
        int Numerator { get; }

        int Denominator { get; }

        event Action<int, int> onFractionChange;

        void SetFraction(int _numerator, int _denominator, bool _event = true);
    }
}
