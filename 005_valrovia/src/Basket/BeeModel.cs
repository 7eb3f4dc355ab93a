/*
 * Bee model with a yellow color; the inherited light color blends it to about (1, 0.91, 0.5).
 */
using UnityEngine;

namespace VALROVIA.Basket {
    public class BeeModel : BkModelBase {
	
		public BeeModel () { m_ModelNameStr = "Bees"; FindModel(GetModelPath()); }


		public override UnityEngine.Color GetColor ()
		{
			return new Color(1f,210f/255f,0f);
		}
		
		public override string GetModelPath ()
		{
			return "BasketTypeModel/Bees";
		}
    }
}
