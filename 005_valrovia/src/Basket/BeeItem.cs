/*
 * Bee basket item that only reports its model name, "Bees".
 */
using UnityEngine;


namespace VALROVIA.Basket {
    public class BeeItem : BkItemBase {
	
		public override string GetModelNameStr()
		{
			return "Bees";
		}
    }
}
