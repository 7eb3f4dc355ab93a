/*
 * Basket item that reports "Stone" as its model name string.
 */
using UnityEngine;


namespace VALROVIA.Basket
{
	public class StItemStone : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "Stone";
		}
	}
}
