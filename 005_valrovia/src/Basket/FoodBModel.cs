/*
 * FoodB basket model with visuals under BasketTypeModel/FoodB and the same red colour as FoodA.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class FoodBModel : BkModelBase
	{
		public FoodBModel()
		{
			m_ModelNameStr = "FoodB";
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(0.9f, 0.3f, 0.3f);
		}

		public override string GetModelPath()
		{
			return "BasketTypeModel/FoodB";
		}

	}
}
