/*
 * Fish basket model that finds its visuals under BasketTypeModel/Fish and reports a blue colour.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class FishModel : BkModelBase
	{
		public FishModel()
		{
			m_ModelNameStr = "Fish";
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(0, 0.5f, 0.8f);
		}

		public override string GetModelPath()
		{
			return "BasketTypeModel/Fish"; //modèle dans le jeu
		}
		
	}

	
}
