/*
 * Holds the vending sandbox settings. The defaults turn Eraser on and set the multiplier to 1 and
 * the addition to 0, which the controllers' thresholds treat as no price change.
 */
using TalreLin.School.Core.Activities;
using UnityEngine;

namespace TalreLin.School.Activities.VendingMoney_Sandbox{
	public class VendingMoneySandboxConfig : ActivitySandboxConfig
	{
		public string LCoins{ get; set; }
		public string LBankNotes{ get; set; }
		public int ValueMax { get; set; }
        public int PriceMultiplicator { get; set; }
        public int PriceAddition { get; set; }
        public VendingMoneySandboxConfig()
		{
			this.Eraser = true;
			this.PriceMultiplicator = 1;
			this.PriceAddition = 0;
		}
	}
}
