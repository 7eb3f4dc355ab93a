/*
 * Basket item that reports "FoodA" as its model name string.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class FoodAItem : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "FoodA";
		}
	}
}
