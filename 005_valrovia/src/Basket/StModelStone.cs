/*
 * Grey stone basket model that adds a second column-0 item set, Item1Bis, beside the base
 * m_ModelItem1. Each column-0 base request picks between the two sets with even odds, and other
 * requests go to the base lookup. Instantiated non-trace copies are tinted by lowering one random
 * colour channel from white.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class StModelStone : BkModelBase
	{
		/// <summary>
		/// Alternate column-0 set, found under Items/Item1Bis by FindModel and hidden right after
		/// lookup.
		/// </summary>
		protected ModelItem m_ModelItem1Bis = new ModelItem();

		public StModelStone()
		{
			m_ModelNameStr = "Stone";
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(0.6f, 0.6f, 0.6f);
		}

	
		public override string GetModelPath()
		{
			return "BasketTypeModel/Stone";
		}

		protected override void FindModel(string _PathName)
		{
			base.FindModel(_PathName);

			GameObject item = GameObject.Find(_PathName);
			// Each path must exist under the found object, or reading .gameObject from the null
			// Find result throws.
			m_ModelItem1Bis.m_Base = item.transform.Find("Items/Item1Bis/Item1").gameObject;
			m_ModelItem1Bis.m_Neg = item.transform.Find("Items/Item1Bis/ItemNeg1").gameObject;
			m_ModelItem1Bis.m_Zero = item.transform.Find("Items/Item1Bis/ItemZero1").gameObject;
			m_ModelItem1Bis.m_Trace = item.transform.Find("Items/Item1Bis/Trace").gameObject;
			m_ModelItem1Bis.SetActiveAll(false);
		}

		protected override GameObject GetModel(int _Column, BkItemBase.ModelType _ModelType)
		//visuel par défaut pris dans les items
		{
			if (_Column == 0 && _ModelType == BkItemBase.ModelType.Base)
			{
				GameObject toReturn = null;

				ModelItem item = null;
				// The integer range 0 to 1 gives each set a 50% chance on every call.
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					item = m_ModelItem1;
				}
				else
				{
					item = m_ModelItem1Bis;
				}

				if (_ModelType == BkItemBase.ModelType.Base) toReturn = item.m_Base;
				if (_ModelType == BkItemBase.ModelType.Negativ) toReturn = item.m_Neg;
				if (_ModelType == BkItemBase.ModelType.Zero) toReturn = item.m_Zero;
				if (_ModelType == BkItemBase.ModelType.Trace) toReturn = item.m_Trace;

				if(toReturn== null) Debug.Log("model non trouvé");
				return toReturn;
			}
			else
			{
				return base.GetModel(_Column, _ModelType);
			}
		}


		/// <summary>
		/// Lowers red (0), green (1) or blue (2) by a random amount in the given range. For
		/// example, which = 2 with a draw of 0.25 gives (1, 1, 0.75).
		/// </summary>
		void DecreaseOneColour(ref Color col, int which, float howMuchMin, float howMuchMax)
		{
			if (which == 0) col.r -= UnityEngine.Random.Range(howMuchMin, howMuchMax);
			if (which == 1) col.g -= UnityEngine.Random.Range(howMuchMin, howMuchMax);
			if (which == 2) col.b -= UnityEngine.Random.Range(howMuchMin, howMuchMax);
		}

		protected override GameObject InstantiateModel(int _Column, BkItemBase.ModelType _ModelType)
		{
			GameObject goModel = base.InstantiateModel(_Column, _ModelType);
			//modif colors
			SpriteRenderer render = goModel.GetComponentInChildren<SpriteRenderer>();//on change la couleur du sprite

			// Trace copies keep their existing colour.
			if (_ModelType != BkItemBase.ModelType.Trace)
			{//changement de couleur
				Color col = Color.white;
				int which = UnityEngine.Random.Range(0, 3);
				DecreaseOneColour(ref col, which, 0.2f, 0.4f);

				render.color = col;
			}

			return goModel;
		}


	}
}
