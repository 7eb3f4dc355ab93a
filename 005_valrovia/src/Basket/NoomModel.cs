/*
 * Noom basket model with visuals under BasketTypeModel/Noom that uses a blue colour and enlarges
 * items in higher columns.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class NoomModel : BkModelBase
	{
		public NoomModel()
		{
			m_ModelNameStr = "Noom";
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(0, 0.5f, 0.8f);
		}

		public override string GetModelPath()
		{
			return "BasketTypeModel/Noom"; //modèle dans le jeu
		}

		public override Vector3 GetItemSize(int _Column)
		{
			Vector3 itemSize = base.GetItemSize(_Column);

			// Column 0 keeps the base size; column 1 and above get 1.5 times it.
			if (_Column >= 1)
			{
				itemSize *= 1.5f;
			}

			return itemSize;
		}

	}
}
