/*
 * Registers with the updated-requester controller during injection and unregisters on destroy.
 * When notified, it gets on-screen graduations from the controller's number line, sorts them and
 * passes them through BornGraduations with the origin minimum and maximum. It then hands the list
 * and those bounds to the view. The _numberline argument is not read. RefreshView recalculates on
 * its own, so calling it alone also gives a current result.
 */
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.Core.Math;
using Zenject;

namespace VALROVIA.NumberLine
{
    public class NumberLineViewUpdater : MonoBehaviour, INumberLineUpdatedRequester
    {
        [Inject] private INumberLineController numberLineController;
        [Inject] private INumberLineView numberLineView;

        /// <summary>
        /// Reused across updates: cleared before each calculation and filled by reference.
        /// </summary>
        List<NumberLinePoint> graduationsToDisplay = new List<NumberLinePoint>();

        private INumberLineUpdatedRequesterController numberLineUpdatedRequesterController;

        public void NumberLineUpdated(INumberLine _numberline)
        {
            CalculGraduationsToDisplay(_numberline);
            RefreshView(_numberline);
        }

        private void CalculGraduationsToDisplay(INumberLine _numberline)
        {
            graduationsToDisplay.Clear();
            var calculator = numberLineController.NumberLine.GraduationsCalculator;
            calculator.GetScreenGraduations(numberLineController.NumberLine.LineParametersGetters, ref graduationsToDisplay);
            // Ordering comes from NumberLinePoint's own comparison.
            graduationsToDisplay.Sort();

            GraduationsUtils.BornGraduations(
                numberLineController.NumberLineBornParameters.MinimumOriginPosition,
                numberLineController.NumberLineBornParameters.MaximumOriginPosition,
                ref graduationsToDisplay);
        }

        public void RefreshView(INumberLine _numberline)
        {
            CalculGraduationsToDisplay(_numberline);
            numberLineView.RefreshView(
                graduationsToDisplay,
                numberLineController.NumberLineBornParameters.MinimumOriginPosition,
                numberLineController.NumberLineBornParameters.MaximumOriginPosition);
        }

        #region Zenject

        /// <summary>
        /// Zenject calls this during injection, so the updater is registered without needing its
        /// own Awake.
        /// </summary>
        [Inject]
        private void InjectNumberLineUpdatedRequester(INumberLineUpdatedRequesterController _numberLineUpdatedRequesterController)
        {
            numberLineUpdatedRequesterController = _numberLineUpdatedRequesterController;
            numberLineUpdatedRequesterController.RegisterNumberLineUpdatedRequester(this);
        }

        private void OnDestroy()
        {
            if (numberLineUpdatedRequesterController != null)
                numberLineUpdatedRequesterController.UnRegisterNumberLineUpdatedRequester(this);
        }

        #endregion
    }
}
