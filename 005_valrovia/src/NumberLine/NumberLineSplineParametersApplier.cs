using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// Draws an arc from its parameters: from the From point to the To point on the line, labelled
    /// with the jump To - From.
    /// </summary>
    public class NumberLineSplineParametersApplier : MonoBehaviour
    {
        [Inject] private INumberLine numberLine;

        public void ApplyParameters(NumberLineSplineParameters _parameters, NumberLineSpline _spline)
        {
            _spline.SetColor(_parameters.Color);
            _spline.SetTicknes(_parameters.Thickness);
            _spline.SetPositions(numberLine.GetPointPosition(_parameters.From), numberLine.GetPointPosition(_parameters.To));
            _spline.DisplayInformation((_parameters.To.DecimalValue - _parameters.From.DecimalValue).ToString());
        }
    }
}
