/*
 * Builds basket options from a model name and two flags. An empty name or "Numbers" shows number
 * cards, and any other name shows that model's elements. Guided play gets the easy preset and
 * never accepts errors; otherwise the hard preset applies and error acceptance follows the flag.
 */
namespace VALROVIA.Basket {
    public class BkOptionBk {
        public static BkOption CreateBkOption (string _Model, bool _IsGuided, bool _IsErrorPossible)
        {
            BkOption option = new BkOption ();

            bool isNumber=false;
            if (_Model == "" || _Model == "Numbers") { isNumber = true; option.m_VisuMode = BkOption.VisuMode.ShowCard; }
            else { isNumber = false; option.m_VisuMode = BkOption.VisuMode.ShowElt; option.m_ModelName = _Model; }



            if (_IsGuided)
            {
                SetEasyMode(ref option);

                option.m_AcceptError = false;
            }
            else
            {
                SetHardMode(ref option,isNumber);

                option.m_AcceptError = _IsErrorPossible;
            }

            return option;
        }

        public static void SetEasyMode (ref BkOption _Option)
        {
            _Option.m_DoVoiceHelp = true;
            _Option.m_GuideMode = BkOption.GuideMode.FullyGuided;
            _Option.m_MaxOneItemInHand = false;
            _Option.m_ShowArrowToCarry = true;
            _Option.m_ShowBubbleMinusGoToBasket = false;
            _Option.m_ShowBubbleMinus = true;
            _Option.m_ShowPlateMinus = true;
            _Option.m_ShowSlotBox = true;
        }
        public static void SetHardMode (ref BkOption _Option, bool _IsNumber)
        {
            _Option.m_DoVoiceHelp = false;
            _Option.m_GuideMode = BkOption.GuideMode.NotGuided;
            _Option.m_MaxOneItemInHand = false;
            _Option.m_ShowArrowToCarry = false;
            _Option.m_ShowBubbleMinusGoToBasket = false;
            _Option.m_ShowBubbleMinus = false;
            _Option.m_ShowPlateMinus = false;
            // In hard mode the slot box is shown only for element models, not for numbers.
            _Option.m_ShowSlotBox = !_IsNumber;
        }
    }
}
