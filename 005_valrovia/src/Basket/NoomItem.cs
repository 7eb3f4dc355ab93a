/*
 * Basket item that reports "Noom" as its model name string.
 */
using UnityEngine;


namespace VALROVIA.Basket
{
	public class NoomItem : BkItemBase
	{
		public override string GetModelNameStr()
		{
			return "Noom";
		}
	}
}
