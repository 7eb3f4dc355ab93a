/*
 * Builds a number from keypad presses and reports it through events. The value is kept both as a
 * double and as text, and SetValue_LL parses and re-renders them together. The sign shown on
 * screen is tracked apart in isPositive. SetValue wraps SetValue_LL and raises the change events
 * in double, float and decimal form. Open and Close scale the panel with DOTween, and
 * OnClickValidate raises the validate events before closing or clearing.
 */
using System;
using System.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace VALROVIA.NumericalInputTemporary
{
    [Obsolete("Do not use this input")]
    public class NumericalKeyboard : MonoBehaviour
    {
        [SerializeField] private int maxDigit = 9;
        [SerializeField] private DragControl dragControl;
        [SerializeField] private NumericalInputBlackBackground background;
        [SerializeField] private Text screenText;
        [SerializeField] private Button buttonDot;
        [SerializeField] private Button buttonInvertSign;
        [SerializeField] private bool activeDot = false;
        [SerializeField] private bool activeInvertSign = false;
        [SerializeField] private bool showCloseButton = true;
        [SerializeField] private Button closeButton;
        [SerializeField] private bool openByDefault = false;
        /// <summary>
        /// When both are set, closing wins: OnClickValidate clears the value only if
        /// closeOnValidate is off.
        /// </summary>
        [SerializeField] private bool closeOnValidate = true;
        [SerializeField] private bool clearValueOnValidate = true;
        [SerializeField] private bool clearValueOnOpen = true;
        [SerializeField] private bool disableBackground = false;

        /// <summary>
        /// Can keep text the double loses, such as a trailing separator or zeros: "2." and "2.50"
        /// both stand for 2.
        /// </summary>
        private string currentValueText = "0";
        private double currentValue = 0;
        /// <summary>
        /// Sign to display: DisplayedText adds a minus when this is false and the text has none, as
        /// for zero.
        /// </summary>
        private bool isPositive = true;

        public bool IsOpen { get; private set; }
        
        public event Action<double> onValueChange;
        public event Action<float> onValueChangeFloat;
        public event Action<decimal> onValueChangeDecimal;
        public event Action<double> onValidate;
        public event Action<float> onValidateFloat;
        public event Action<decimal> onValidateDecimal;
        public event Action<bool> onOpenStatusChanged;
        public event Action onDigitChanged;
        public event Action onClickClose;
        public event Action<PointerEventData> onDragBegin;
        public event Action<PointerEventData> onDrag;
        public event Action<PointerEventData> onDragEnd;

        public string CurrentValueText => currentValueText;
        public double CurrentValue => currentValue; 

        private char[] decimalSeparators = {'.' , ','};

        private void Start()
        {
            // These forward to the keyboard's events, so listeners added after Start are called too.
            dragControl.onDragBegin += RaiseDragBegin;
            dragControl.onDrag += RaiseDrag;
            dragControl.onDragEnd += RaiseDragEnd;
            // Sets the scale directly rather than tweening, so the panel starts fully shown or
            // hidden.
            IsOpen = openByDefault;
            transform.localScale = IsOpen ? Vector3.one : Vector3.zero;
            buttonDot.interactable = activeDot;
            buttonInvertSign.interactable = activeInvertSign;
            closeButton.gameObject.SetActive(showCloseButton);
            background.onClick += OnClickClose;
            RefreshScreen();
        }

        private void OnDestroy()
        {
            dragControl.onDragBegin -= RaiseDragBegin;
            dragControl.onDrag -= RaiseDrag;
            dragControl.onDragEnd -= RaiseDragEnd;
        }

        private void RaiseDragBegin(PointerEventData _data)
        {
            if (onDragBegin != null) onDragBegin.Invoke(_data);
        }

        private void RaiseDrag(PointerEventData _data)
        {
            if (onDrag != null) onDrag.Invoke(_data);
        }

        private void RaiseDragEnd(PointerEventData _data)
        {
            if (onDragEnd != null) onDragEnd.Invoke(_data);
        }
        
        public void ActiveCloseButton(bool b)
        {
            showCloseButton = b;
            closeButton.gameObject.SetActive(showCloseButton);
        }
        
        public void ActiveDot(bool b)
        {
            activeDot = b;
            buttonDot.interactable = activeDot;
        }
        
        public void ActiveInvertSign(bool b)
        {
            activeInvertSign = b;
            buttonInvertSign.interactable = activeInvertSign;
        }
        
        public void SetValue(string _value)
        {
            SetValue_LL(_value);
            // These events fire even when parsing failed, and then carry 0. The decimal cast
            // throws OverflowException for magnitudes beyond the decimal range, such as 1e30.
            if(onValueChange  != null) onValueChange.Invoke(currentValue);
            if (onValueChangeFloat  != null) onValueChangeFloat.Invoke((float) currentValue);
            if (onValueChangeDecimal  != null) onValueChangeDecimal.Invoke((decimal) currentValue);
        }

        private void SetValue_LL(string _value)
        {
            // A null or unparsable string, such as a lone "-", resets both value and text to 0.
            if (Double.TryParse(_value?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out currentValue))
            {
                // Re-renders with as many decimals as the value has, e.g. 2.5 gives format F1 and
                // "2.5".
                int digits = GetDigits(currentValue);
                currentValueText = currentValue.ToString("F" + digits.ToString());
                
                // Input with a separator is kept exactly as typed, so a trailing dot or zeros
                // survive, e.g. "2." stays "2.", and a comma stays a comma.
                if (IsDecimal(_value))
                    currentValueText = _value;
            }
            else
            {
                currentValue = 0;
                currentValueText = "0";
            }

            RefreshScreen();
        }

        public void OnClickAddDigit(int _digit)
        {
            // The check runs before the digit is added: 123456789 counts 9, and 9 > 9 is false, so
            // a tenth digit can still go in. Digits outside 0 to 9 are ignored.
            if (DigitsNumber(currentValue) > maxDigit || _digit < 0 || _digit > 9)
                return;
            
            // The digit goes after the text as shown, so a minus shown on zero stays with it.
            string newValue = DisplayedText() + _digit.ToString();
            // Leading zeros drop out in parsing: appending 5 to "0" gives "05", stored as "5",
            // while "0." plus 5 keeps "0.5".
            SetValue(newValue);
            if(onDigitChanged != null) onDigitChanged.Invoke();
        }

        public void OnClickInvertSign()
        {
            SetPositiveSign(!isPositive);
            if(onDigitChanged != null) onDigitChanged.Invoke();
        }

        public void SetPositiveSign(bool positive)
        {
            if (isPositive == positive) return;
            
            isPositive = positive;

            // Editing the text and re-parsing it flips the value as well, e.g. "12" becomes "-12"
            // with value -12, and the change events fire.
            if (isPositive)
                SetValue(currentValueText.TrimStart('-'));
            else
                SetValue(currentValueText.Insert(0, "-"));
        }
        
        public void OnClickActivateDot()
        {
            if (IsDecimal(currentValueText))
                return;
            
            // The value stays the same but the text now ends in a dot, e.g. "12" becomes "12.", so
            // the next digit lands after it.
            SetValue(currentValueText + ".");
            if(onDigitChanged != null) onDigitChanged.Invoke();
        }
        
        public void OnClickDeleteLastDigit()
        {
            // Removes the last character, whether digit, separator or minus; a one-character text
            // becomes "0". E.g. "12.5" becomes "12.", and "-5" becomes "-", which fails to parse
            // and resets to 0.
            string newValue = "0";
            if (currentValueText.Length > 1)
                newValue = currentValueText.Remove(currentValueText.Length-1, 1);
            
            SetValue(newValue);
            if(onDigitChanged != null) onDigitChanged.Invoke();
        }
        
        public void OnClickClearValue()
        {
            SetValue("0");
            if(onDigitChanged != null) onDigitChanged.Invoke();
        }

        public void OnClickValidate()
        {
            if (onValidate != null) onValidate.Invoke(currentValue);
            if (onValidateFloat != null) onValidateFloat.Invoke((float) currentValue);
            if (onValidateDecimal != null) onValidateDecimal.Invoke((decimal) currentValue);

            // Clearing uses SetValue_LL, so no change events fire. When closing instead, the value
            // stays until Open clears it under clearValueOnOpen.
            if (closeOnValidate)
            {
                Close();
            }
            else if(clearValueOnValidate)
            {
                SetValue_LL("0");
            }
        }

        public void PlayWrongAnimation()
        {
            // No shake when closeOnValidate is set. DOKill first keeps the shake from running
            // alongside an earlier shake or the open and close scale tween.
            if(closeOnValidate) return;

            transform.DOKill();
            transform.DOShakePosition(0.25f, 15f, 30, 90, false, true);
        }

        private void RefreshScreen()
        {
            screenText.text = DisplayedText();
        }

        private string DisplayedText()
        {
            string textToDisplay = currentValueText;
            
            // The minus is for display only, e.g. isPositive false with text "0" shows "-0".
            if (!isPositive && !currentValueText.Contains("-"))
                textToDisplay = textToDisplay.Insert(0, "-");
            
            return textToDisplay;
        }

        public void Open()
        {
            if (IsOpen) return;

            // Clearing uses SetValue_LL, so no change events fire, and isPositive is kept.
            if (clearValueOnOpen)
            {
                SetValue_LL("0");
            }
            
            Open_LL(true);
        }

        public void OnClickClose()
        {
            // onClickClose fires only if the keyboard was open, after closing has started;
            // background clicks also come here.
            if (!IsOpen) return;
            
            Close();
            if(onClickClose != null) onClickClose.Invoke();
        }

        public void Close()
        {
            if (IsOpen)
            {
                Open_LL(false); 
            }
                
        }
        
        private void Open_LL(bool _open)
        {
            // IsOpen changes at once, before the 0.3-second out-bounce scale tween ends; DOKill
            // first stops any running scale or shake tween.
            if (IsOpen == _open) return;
            
            IsOpen = _open;
            
            transform.DOKill();
            transform.DOScale(IsOpen ? Vector3.one : Vector3.zero, 0.3f).SetEase(Ease.OutBounce);

            if (disableBackground)
            {
                background.Show(IsOpen);
            }
        
            if (onOpenStatusChanged != null) onOpenStatusChanged.Invoke(IsOpen);
        }

        private int GetDigits(double _value)
        {
            double temp = _value;
            int digits = 0;
            // Counts decimal places by scaling by 10 until no fraction is left, e.g. 2.75 → 27.5 →
            // 275 gives 2. Negative values work the same way.
            while (temp % 1 != 0)
            {
                temp *= 10;
                digits ++;
            }
            
            return digits;
        }

        private int DigitsNumber(double _value)
        {
            // Log10 of zero is infinite, and magnitudes below 1 give zero
            // or less, so these all count as 0.
            float value = Mathf.FloorToInt (Mathf.Log10((float) Math.Abs(_value)) + 1);
            
            // Prevent error for low numbers
            if (Mathf.Sign(value) < 0 || float.IsNaN(value) || float.IsInfinity(value) || float.IsPositiveInfinity(value) || float.IsNegativeInfinity(value))
            {
                value = 0;
            }
            
            value = Mathf.FloorToInt(value);
            // Integer digits plus decimal places, e.g. 123.45: floor(log10 123.45 + 1) =
            // floor(3.09) = 3, plus 2 gives 5.
            return (int) value + GetDigits(_value);
        }

        private bool IsDecimal(string expression)
        {
            return expression.Any(c => decimalSeparators.Any(s => s == c));
        }
    }
}
