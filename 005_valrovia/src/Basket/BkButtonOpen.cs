/*
 * Touchable that writes a fixed debug message on every frame update.
 */
using UnityEngine;

namespace VALROVIA.Basket {
    public class BkButtonOpen : Touchable
    {
		void Update(){ Debug.Log("NOOOOOOO--------------- (ne devrait pas exister!! -> ALEX)");}
	}
}
