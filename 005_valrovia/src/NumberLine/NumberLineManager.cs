using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// The number line activity: its game mode, and the line put back at its start (born start
    /// ten power, start value at the screen centre, no zoom) when it begins and on Reset.
    /// </summary>
    public class NumberLineManager : MonoBehaviour
    {
        [Inject] private INumberLineController numberLineController;
        [Inject] private INumberLineView numberLineView;

        [SerializeField] private NumberLineGameMode numberLineMode = NumberLineGameMode.Sandbox;

        public NumberLineGameMode NumberLineMode { get { return numberLineMode; } }

        private void Start()
        {
            numberLineView.InitializeView(numberLineController.NumberLine.LineParametersGetters);
            Reset();
        }

        public void Reset()
        {
            INumberLineBornParameters bornParameters = numberLineController.NumberLineBornParameters;

            numberLineController.SetLineZoom(0);
            numberLineController.SetGraduationTenPower(bornParameters.StartTenPower);
            // The origin that puts the start value at world x 0, the screen centre.
            numberLineController.SetOriginPosition(-bornParameters.StartPosition * numberLineController.GraduationStepZoomed / System.Math.Pow(10, numberLineController.GradutationTenPower));
        }
    }
}
