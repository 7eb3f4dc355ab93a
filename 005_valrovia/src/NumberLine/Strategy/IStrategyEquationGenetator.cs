/*
 * Interface that builds an equation string from strategy data, optionally with a drag point.
 */
namespace VALROVIA.NumberLine.Strategy
{
    public interface IStrategyEquationGenetator
    {
        string GenerateEquation(StrategyData _strategy, NumberLinePoint dragPoint);
        string GenerateEquation(StrategyData _strategy);
    }
}
