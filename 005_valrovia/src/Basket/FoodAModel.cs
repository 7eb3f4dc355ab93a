/*
 * FoodA basket model with visuals under BasketTypeModel/FoodA and a red colour (0.9, 0.3, 0.3).
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class FoodAModel : BkModelBase
	{
		public FoodAModel()
		{
			m_ModelNameStr = "FoodA";
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(0.9f, 0.3f, 0.3f);
		}

		public override string GetModelPath()
		{
			return "BasketTypeModel/FoodA";
		}

	}
}
