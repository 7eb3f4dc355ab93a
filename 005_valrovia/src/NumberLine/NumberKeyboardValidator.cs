/*
 * Forwards changes to the born parameters to listeners, making one call in Start so they receive
 * the first values. SetupTarget has to run before ValidateValue, because it stores the value that
 * ValidateValue compares against. SetEquation drives the equation view, which follows the keypad
 * while it is dragged and hides when the keypad closes.
 */
using System;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// Between the strategy creator and the keypad: it keeps the value the learner must type, opens
    /// the keypad at the point or arc, shows the equation with its unknown, and tells whether a
    /// typed value is right.
    /// </summary>
    public class NumberKeyboardValidator : MonoBehaviour
    {
        [Inject] private INumberLineController numberLineController;

        [SerializeField] private KeyboardEquationView keyboardEquationView;

        /// <summary>
        /// Compared with == on decimal, so 0.5 and 0.50 match. The value is 0 until SetupTarget
        /// runs.
        /// </summary>
        private decimal correctValue;

        public event Action<INumberLineBornParameters> onNumberLineParameterChanged;
        public event Action<Vector3, bool, decimal> onSetupTarget;
        public event Action<bool> onValidateValue;
        public event Action onClose;

        private void Start()
        {
            numberLineController.NumberLineBornParameters.onChanged += NumberLineParameterChanged;
            // Called once directly, so listeners that subscribed before Start receive the current
            // limits without waiting for a change.
            NumberLineParameterChanged();
        }

        private void OnDestroy()
        {
            numberLineController.NumberLineBornParameters.onChanged -= NumberLineParameterChanged;
        }

        private void NumberLineParameterChanged()
        {
            onNumberLineParameterChanged?.Invoke(numberLineController.NumberLineBornParameters);
        }

        public void SetupTarget(decimal _correctValue, Vector3 _position, bool _isPositive, bool _isTarget)
        {
            correctValue = _correctValue;
            // Listeners receive the expected value as well as the position and sign.
            onSetupTarget?.Invoke(_position, _isPositive, _correctValue);
        }

        public void SetEquation(decimal _origin, decimal _add, decimal _result, bool _isTarget)
        {
            keyboardEquationView.SetEquation(_origin, _add, _result, _isTarget);
            // The view is repositioned before it is shown, so it does not appear at its old place
            // first.
            keyboardEquationView.RefreshPosition();
            keyboardEquationView.Show(true);
        }

        public bool ValidateValue(decimal _value)
        {
            bool correct = _value == correctValue;
            onValidateValue?.Invoke(correct);
            return correct;
        }

        public void OnDraggingKeyboard()
        {
            // Keeps the equation view following the keypad while the keypad is dragged.
            keyboardEquationView.RefreshPosition();
        }

        public void OpenStatusChanged(bool _open)
        {
            // Opening needs nothing here; only closing hides the equation and raises onClose.
            if (!_open)
            {
                keyboardEquationView.Show(false);
                onClose?.Invoke();
            }
        }
    }
}
