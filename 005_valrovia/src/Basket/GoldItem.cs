/*
 * Basket item that reports "Gold" as its model name string.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class GoldItem : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "Gold";
		}
	}
}
