/*
 * Drives the slide-out add-dice menu and the remove-dice toggle. The toggle sets DiceMain's mode:
 * on means Edit and off means Roll. DiceMain turns the toggle off on a full roll or a new die,
 * which switches the mode back through the same listener.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;

namespace VALROVIA.Dice
{
    public class DiceUI : MonoBehaviour
    {
        #region Variables
        [Inject]
        private DiceMain main;

        [SerializeField]
        private RectTransform addDiceMenuRect;

        [SerializeField]
        private Toggle removeDiceToggle;
        #endregion

        #region Unity Methods
        void Start()
        {
            removeDiceToggle.onValueChanged.AddListener(OnToggleActiveRemoveDiceMode);
        }
        #endregion

        #region Custom Methods
        public void OnClickShowDiceMenu()
        {
            // The menu counts as shown when its x is below 0, so each click flips it.
            ShowHideMenu(!(addDiceMenuRect.anchoredPosition.x < 0));
        }

        public void ShowHideMenu(bool show)
        {
            // x is -100 when shown and 0 when hidden; a 0.25 s tween runs only if the menu is not
            // already there.
            var x = show ? -100 : 0;

            if (!Mathf.Approximately(addDiceMenuRect.anchoredPosition.x, x))
                addDiceMenuRect.DOAnchorPos(new Vector2(x, addDiceMenuRect.anchoredPosition.y), 0.25f);
        }

        public void OnToggleActiveRemoveDiceMode(bool active)
        {
            main.ChangeDiceMode(active ? DiceStatus.Edit : DiceStatus.Roll);
        }

        public void CloseRemoveDiceToggle()
        {
            // Setting isOn from true to false fires onValueChanged, so DiceMain returns to Roll
            // mode; if it is already off, nothing fires.
            removeDiceToggle.isOn = false;
        }
        #endregion
    }
}
