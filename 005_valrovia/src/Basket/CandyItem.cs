/*
 * Candy basket item that only reports its model name, "Candy".
 */
using UnityEngine;

namespace VALROVIA.Basket {
    public class CandyItem : BkItemBase {
	
		public override string GetModelNameStr()
		{
			return "Candy";
		}
	}
}
