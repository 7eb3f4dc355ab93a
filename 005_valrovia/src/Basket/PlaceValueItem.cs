/*
 * Basket item that reports "PlaceValue" as its model name string.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class PlaceValueItem : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "PlaceValue";
		}
	}
}
