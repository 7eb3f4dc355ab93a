/*
 * Gold basket model whose main colour is yellow (210/255 green, no blue) and whose background is a
 * deeper orange (100/255 green).
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class GoldModel : BkModelBase
	{
		public GoldModel()
		{
			m_ModelNameStr = "Gold";
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(1f, 210f/255f, 0);
		}
		public override Color GetColorBackground()
		{
			return new Color(1f, 100f / 255f, 0);
		}

		public override string GetModelPath()
		{
			return "BasketTypeModel/Gold";
		}

	}
}
