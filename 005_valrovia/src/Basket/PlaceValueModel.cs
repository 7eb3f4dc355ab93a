/*
 * PlaceValue basket model that finds its visuals under BasketTypeModel/PlaceValue and uses the
 * same blue as Fish and Noom.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class PlaceValueModel : BkModelBase
	{
		public PlaceValueModel()
		{
			m_ModelNameStr = "PlaceValue";
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(0, 0.5f, 0.8f);
		}

		public override string GetModelPath()
		{
			return "BasketTypeModel/PlaceValue"; //modèle dans le jeu
		}
		
	}

	
}
