/*
 * Base for the equation builders. It holds the injected value hiders and the "?" placeholder, and
 * declares one overload for a finished strategy and one that also includes a dragged point.
 */
using UnityEngine;
using UnityEngine.Assertions;
using VALROVIA.NumberLine.HeadMarks;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public abstract class StrategyEquationGenerator : MonoBehaviour, IStrategyEquationGenetator
    {
        [Inject]
        protected HeadMarkViewValueHider headMarkViewValueHider;
        [Inject]
        protected NumberLineSplineValueHider numberLineSplineValueHider;

        protected string hideValue = "?";

        public abstract string GenerateEquation(StrategyData _strategy, NumberLinePoint dragPoint);

        public abstract string GenerateEquation(StrategyData _strategy);
    }
}
