using UnityEngine;

namespace VALROVIA.NumberLine.Strategy
{
    /// <summary>
    /// What the drag point shows around itself: its value (or the hide sign), its control UI
    /// (validate and nudge buttons) and, in target mode, the validate button at the arc.
    /// </summary>
    public class StrategyPointFeedback : MonoBehaviour
    {
        [SerializeField] private GameObject visual;
        [SerializeField] private GameObject controlUI;
        [SerializeField] private TextMesh valueText;
        [SerializeField] private string hideValueSign = "?";
        [SerializeField] private StrategyPointValidateButton validateButton;

        private string value = "";
        private bool hideValue;

        public void SetVisible(bool _visible)
        {
            visual.SetActive(_visible);
        }

        public void ShowControlUI(bool _show)
        {
            controlUI.SetActive(_show);
        }

        public void HideValue(bool _hide)
        {
            hideValue = _hide;
            RefreshValue();
        }

        public void DisplayValue(string _value)
        {
            value = _value;
            RefreshValue();
        }

        public void SetValidateButtonActive(bool _active)
        {
            validateButton.SetActive(_active);
        }

        private void RefreshValue()
        {
            valueText.text = hideValue ? hideValueSign : value;
        }
    }
}
