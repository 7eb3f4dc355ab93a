/*
 * Candy basket model that looks up six extra item sets (Item2 to Item7) under the scene object at
 * its model path, beside the base m_ModelItem1. Asking for a column-0 base visual returns one of
 * these seven sets at random. Each instantiated non-trace copy is tinted by lowering one random
 * colour channel from white.
 */
using UnityEngine;

namespace VALROVIA.Basket
{
	public class CandyModel : BkModelBase
	{
		/// <summary>
		/// Extra variants filled by FindModel; with the base m_ModelItem1 they make the seven
		/// choices in GetModel.
		/// </summary>
		protected ModelItem m_ModelItem2 = new ModelItem();
		protected ModelItem m_ModelItem3 = new ModelItem();
		protected ModelItem m_ModelItem4 = new ModelItem();
		protected ModelItem m_ModelItem5 = new ModelItem();
		protected ModelItem m_ModelItem6 = new ModelItem();
		protected ModelItem m_ModelItem7 = new ModelItem();

		public CandyModel()
		{
			m_ModelNameStr = "Candy";
			// Field initializers have already run here, so the ModelItem objects exist when the
			// override below fills them.
			FindModel(GetModelPath());
		}

		public override Color GetColor()
		{
			return new Color(0.95f, 0.25f, 0.65f);
		}

	
		public override string GetModelPath()
		{
			return "BasketTypeModel/Candy";
		}

		/// <summary>
		/// Each relative path must exist under the object found by name: transform.Find returns
		/// null for a missing child, and reading .gameObject from it throws.
		/// </summary>
		protected override void FindModel(string _PathName)
		{
			base.FindModel(_PathName);

			GameObject item = GameObject.Find(_PathName);
			m_ModelItem2.m_Base = item.transform.Find("Items/Item2/Item1").gameObject;
			m_ModelItem2.m_Neg = item.transform.Find("Items/Item2/ItemNeg1").gameObject;
			m_ModelItem2.m_Zero = item.transform.Find("Items/Item2/ItemZero1").gameObject;
			m_ModelItem2.m_Trace = item.transform.Find("Items/Item2/Trace").gameObject;
			// Every template part of the set is deactivated right after lookup.
			m_ModelItem2.SetActiveAll(false);


			
			m_ModelItem3.m_Base = item.transform.Find("Items/Item3/Item1").gameObject;
			m_ModelItem3.m_Neg = item.transform.Find("Items/Item3/ItemNeg1").gameObject;
			m_ModelItem3.m_Zero = item.transform.Find("Items/Item3/ItemZero1").gameObject;
			m_ModelItem3.m_Trace = item.transform.Find("Items/Item3/Trace").gameObject;
			m_ModelItem3.SetActiveAll(false);

			
			m_ModelItem4.m_Base = item.transform.Find("Items/Item4/Item1").gameObject;
			m_ModelItem4.m_Neg = item.transform.Find("Items/Item4/ItemNeg1").gameObject;
			m_ModelItem4.m_Zero = item.transform.Find("Items/Item4/ItemZero1").gameObject;
			m_ModelItem4.m_Trace = item.transform.Find("Items/Item4/Trace").gameObject;
			m_ModelItem4.SetActiveAll(false);

			
			m_ModelItem5.m_Base = item.transform.Find("Items/Item5/Item1").gameObject;
			m_ModelItem5.m_Neg = item.transform.Find("Items/Item5/ItemNeg1").gameObject;
			m_ModelItem5.m_Zero = item.transform.Find("Items/Item5/ItemZero1").gameObject;
			m_ModelItem5.m_Trace = item.transform.Find("Items/Item5/Trace").gameObject;
			m_ModelItem5.SetActiveAll(false);

			
			m_ModelItem6.m_Base = item.transform.Find("Items/Item6/Item1").gameObject;
			m_ModelItem6.m_Neg = item.transform.Find("Items/Item6/ItemNeg1").gameObject;
			m_ModelItem6.m_Zero = item.transform.Find("Items/Item6/ItemZero1").gameObject;
			m_ModelItem6.m_Trace = item.transform.Find("Items/Item6/Trace").gameObject;
			m_ModelItem6.SetActiveAll(false);

			
			m_ModelItem7.m_Base = item.transform.Find("Items/Item7/Item1").gameObject;
			m_ModelItem7.m_Neg = item.transform.Find("Items/Item7/ItemNeg1").gameObject;
			m_ModelItem7.m_Zero = item.transform.Find("Items/Item7/ItemZero1").gameObject;
			m_ModelItem7.m_Trace = item.transform.Find("Items/Item7/Trace").gameObject;
			m_ModelItem7.SetActiveAll(false);



		}


		protected override GameObject GetModel(int _Column, BkItemBase.ModelType _ModelType)
		//visuel par défaut pris dans les items
		{
			// Only column 0 with the Base type is randomized; any other column or type goes to the
			// base lookup.
			if (_Column == 0 && _ModelType == BkItemBase.ModelType.Base)
			{
				GameObject toReturn = null;

				ModelItem item = null;
				// The integer overload of Random.Range excludes its max, so this yields 1 to 7,
				// one value per variant, each equally likely.
				switch (UnityEngine.Random.Range(1, 8))
				{
					case 1:
						item = m_ModelItem1;
						break;
					case 2:
						item = m_ModelItem2;
						break;
					case 3:
						item = m_ModelItem3;
						break;
					case 4:
						item = m_ModelItem4;
						break;
					case 5:
						item = m_ModelItem5;
						break;
					case 6:
						item = m_ModelItem6;
						break;
					case 7:
						item = m_ModelItem7;
						break;

				}

				if (_ModelType == BkItemBase.ModelType.Base) toReturn = item.m_Base;
				if (_ModelType == BkItemBase.ModelType.Negativ) toReturn = item.m_Neg;
				if (_ModelType == BkItemBase.ModelType.Zero) toReturn = item.m_Zero;
				if (_ModelType == BkItemBase.ModelType.Trace) toReturn = item.m_Trace;

				// A missing visual is logged, and null is still returned to the caller.
				if(toReturn== null) Debug.Log("model non trouvé");
				return toReturn;
			}
			else
			{
				return base.GetModel(_Column, _ModelType);
			}
		}


		/// <summary>
		/// Subtracts a random amount in [howMuchMin, howMuchMax] from red (0), green (1) or blue
		/// (2); any other value leaves the colour unchanged. Example: which = 1 and a draw of 0.3
		/// turn white (1, 1, 1) into (1, 0.7, 1).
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

			// Trace copies keep the renderer's existing colour; every other type gets the random
			// tint.
			if (_ModelType != BkItemBase.ModelType.Trace)
			{//changement de couleur
				Color col = Color.white;
				// Integer range 0 to 2, so red, green and blue are equally likely.
				int which = UnityEngine.Random.Range(0, 3);
				DecreaseOneColour(ref col, which, 0.2f, 0.4f);

				render.color = col;
			}

			return goModel;
		}


	}
}
