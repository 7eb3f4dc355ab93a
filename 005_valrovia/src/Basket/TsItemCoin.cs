/*
 * Basket item that reports "Coin" as its model name string.
 */
using UnityEngine;


namespace VALROVIA.Basket
{
	public class TsItemCoin : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "Coin";
		}
	}
}
