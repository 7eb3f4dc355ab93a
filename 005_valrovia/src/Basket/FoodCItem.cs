/*
 * Basket item that reports "FoodC" as its model name string.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class FoodCItem : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "FoodC";
		}
	}
}
