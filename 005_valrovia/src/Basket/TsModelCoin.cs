/*
 * Coin basket model with visuals under BasketTypeModel/Coin, using Gold's yellow and orange
 * colours and its own attraction settings.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class TsModelCoin : BkModelBase
	{
		public TsModelCoin()
		{
			m_ModelNameStr = "Coin";
			FindModel(GetModelPath());
			// These are set after FindModel, so they replace any attraction values set earlier in
			// construction.
			m_AttractionDelay = 0.01f;
			m_AttractionDistThreshold = 0.5f;
		}

		public override Color GetColor()
		{
			return new Color(1f, 210f / 255f, 0);
		}
		public override Color GetColorBackground()
		{
			return new Color(1f, 100f / 255f, 0);
		}

		public override string GetModelPath()
		{
			return "BasketTypeModel/Coin";
		}

	}
}
