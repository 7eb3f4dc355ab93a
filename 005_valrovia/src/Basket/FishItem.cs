/*
 * Basket item that reports "Fish" as its model name string.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class FishItem : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "Fish";
		}
	}
}
