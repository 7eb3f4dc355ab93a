/*
 * Apple model with fixed red colors and the scene path of its templates; the constructor loads
 * them at once, so that scene object must exist when the model is built.
 */
using UnityEngine;

namespace VALROVIA.Basket {
    public class ApModelApple : BkModelBase {
	
		public ApModelApple () { m_ModelNameStr = "Apple"; FindModel(GetModelPath()); }

		public override UnityEngine.Color GetColor ()
		{
			return new Color(1f,0.3f,0.3f);
		}
		public override UnityEngine.Color GetColorLight ()
		{
			return new Color(1f,0.5f,0.5f);
		}

		public override string GetModelPath ()
		{
			return "BasketTypeModel/Apple";
		}
    }
}
