/*
 * Button that closes the shared basket on touch release, if it is open.
 */
using UnityEngine;

namespace VALROVIA.Basket {
    public class BkButtonClose : Touchable
    {
		public override void OnTouchUp ()
		{
			if (BkBasket2.Inst.IsOpen()) { BkBasket2.Inst.Close(); }
		}
    }
}
