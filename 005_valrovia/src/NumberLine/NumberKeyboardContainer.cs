/*
 * Connects the shared numeric keyboard to a validator. When the validator picks a target, the
 * keyboard opens at that spot with a fixed sign. Each submitted value goes back to the validator:
 * a pass closes the keyboard and a fail plays the wrong animation. Drag and open/close notices
 * from the keyboard also flow to the validator, and all subscriptions exist only while the
 * component is enabled.
 */
using TalreLin.Glocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using VALROVIA.NumericalInputTemporary;

namespace VALROVIA.NumberLine
{
    public class NumberKeyboardContainer : MonoBehaviour, ICancelable
    {
        [Inject] private NumericalKeyboard keyboard;

        [SerializeField] private NumberKeyboardValidator keyboardValidator;

        /// <summary>
        /// Sign chosen by the last target; it is reapplied after every digit change so that typing
        /// cannot flip it.
        /// </summary>
        private bool isPositiveValue;

        private void OnEnable()
        {
            keyboard.onDigitChanged += KeyboardDigitChanged;
            keyboard.onValidateDecimal += ValidateValue;
            keyboard.onDrag += KeyboardDragging;
            keyboard.onOpenStatusChanged += KeyboardOpenStatusChanged;
            keyboardValidator.onNumberLineParameterChanged += NumberLineParameterChanged;
            keyboardValidator.onSetupTarget += OnSetupTarget;
        }

        private void OnDestroy()
        {
            RemoveListener();
        }

        private void OnDisable()
        {
            // Also runs from OnDestroy; removing a C# delegate that is no longer attached does
            // nothing, so running it twice has no further effect.
            RemoveListener();
        }

        private void RemoveListener()
        {
            keyboard.onDigitChanged -= KeyboardDigitChanged;
            keyboard.onValidateDecimal -= ValidateValue;
            keyboard.onDrag -= KeyboardDragging;
            keyboard.onOpenStatusChanged -= KeyboardOpenStatusChanged;
            keyboardValidator.onNumberLineParameterChanged -= NumberLineParameterChanged;
            keyboardValidator.onSetupTarget -= OnSetupTarget;
        }

        private void NumberLineParameterChanged(INumberLineBornParameters parameters)
        {
            // The dot key is enabled only when the bounds flag is set and the minimum ten power is
            // negative: -1 enables it, 0 does not.
            keyboard.ActiveDot(parameters.BornMinMaxTenPower && parameters.MinimumTenPower < 0);
        }

        private void OnSetupTarget(Vector3 position, bool isPositive, decimal correctValue)
        {
            keyboard.Open();
            // Moves the keyboard to the target's x and y but keeps the keyboard's own z.
            keyboard.transform.position = new Vector3(position.x, position.y, keyboard.transform.position.z);
            keyboard.SetPositiveSign(isPositive);
            isPositiveValue = isPositive;
        }
        private void KeyboardDigitChanged()
        {
            keyboard.SetPositiveSign(isPositiveValue);
        }
        private void ValidateValue(decimal value)
        {
            // A passing value closes the keyboard through Cancel; a failing one leaves it open.
            if (keyboardValidator.ValidateValue(value))
            {
                Cancel();
            }
            else
            {
                keyboard.PlayWrongAnimation();
            }
        }

        public void Cancel()
        {
            keyboard.Close();
        }

        private void KeyboardDragging(PointerEventData eventData)
        {
            keyboardValidator.OnDraggingKeyboard();
        }

        private void KeyboardOpenStatusChanged(bool open)
        {
            keyboardValidator.OpenStatusChanged(open);
        }
    }
}
