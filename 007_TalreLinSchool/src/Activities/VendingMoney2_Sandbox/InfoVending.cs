/*
 * Writes the amount in the machine to a TextMesh by filling a localized message with the value and
 * the current UI locale's currency symbol. Start shows 0.
 */
using TalreLin.AccountServices.Localization;
using UnityEngine;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Activities.VendingMoney2_Sandbox{
	public class InfoVending : MonoBehaviour {

        [Inject]
        private LocaleManager localeManager;

        [SerializeField]
        private TextMesh m_Text;

		void Start()
		{
			Refresh (0);
		}

		public void Refresh(float _value)
		{
            var s = LegacyLocalizationManager.Get("Gym.Sandbox.Vending.InMachine", _value.ToString(), localeManager.CurrentLocaleUI.CultureInfo.NumberFormat.CurrencySymbol);
			m_Text.text = s;
		}
	}
}
