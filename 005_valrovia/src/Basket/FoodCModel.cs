/*
 * FoodC basket model with visuals under BasketTypeModel/FoodC and the same red colour as FoodA.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class FoodCModel : BkModelBase
	{
		public FoodCModel()
		{
			m_ModelNameStr = "FoodC";
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(0.9f, 0.3f, 0.3f);
		}

		public override string GetModelPath()
		{
			return "BasketTypeModel/FoodC";
		}

	}
}
