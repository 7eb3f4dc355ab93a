namespace VALROVIA.Basket
{
    /// <summary>
    /// The settings of one basket exercise, filled by BkOptionBk: cards or items, the item model,
    /// how much help is given and whether a wrong answer may be handed in.
    /// </summary>
    public class BkOption
    {
        public enum VisuMode { ShowCard, ShowElt }
        public enum GuideMode { FullyGuided, NotGuided }

        public VisuMode m_VisuMode;
        public string m_ModelName = "";
        public GuideMode m_GuideMode;

        public bool m_AcceptError;
        public bool m_DoVoiceHelp;
        public bool m_MaxOneItemInHand;
        public bool m_ShowArrowToCarry;
        public bool m_ShowBubbleMinusGoToBasket;
        public bool m_ShowBubbleMinus;
        public bool m_ShowPlateMinus;
        public bool m_ShowSlotBox;
    }
}
