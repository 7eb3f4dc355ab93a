/*
 * Basket item that reports "FoodB" as its model name string.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class FoodBItem : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "FoodB";
		}
	}
}
