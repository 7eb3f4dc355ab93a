/*
 * Describes one kind of basket item: it finds a scene template for each column and sign, keeps the
 * templates hidden, and clones them into items or icons. FindModel runs from the subclass
 * constructor, and runs again lazily when the ones icon is missing. GetModel maps a column and
 * type to a template, InstantiateModel clones and activates it, and CreateItem places the clone
 * and fills in its column, type, name and value. Colors and spacing can be overridden for each
 * kind.
 */
using UnityEngine;

namespace VALROVIA.Basket {
    public class BkModelBase {
	
		public	string	m_ModelNameStr;
		protected GameObject	m_ModelIcon1;
		protected GameObject	m_ModelIcon10;
		protected GameObject	m_ModelIcon100;
		protected GameObject	m_ModelIcon1000;
		protected GameObject	m_ModelIcon10000;

		protected Sprite		m_SpritePlus;

		// Item
		public class ModelItem
		{
			/// <summary>
			/// Holds one template per item type for a column; m_Base is the only entry used without
			/// a null check, so it is the one that must exist.
			/// </summary>
			public GameObject	m_Base;
			public GameObject	m_Neg;
			public GameObject	m_Zero;
			public GameObject	m_Trace;

			public void SetActiveAll(bool _b)
			{
				m_Base.SetActive(_b);
				if(m_Neg) m_Neg.SetActive(_b);
				if(m_Zero) m_Zero.SetActive(_b);
				if(m_Trace) m_Trace.SetActive(_b);
			}
		}
		protected ModelItem m_ModelItem1 = new ModelItem();
		protected ModelItem m_ModelItem10 = new ModelItem();
		protected ModelItem m_ModelItem100 = new ModelItem();
		protected ModelItem m_ModelItem1000 = new ModelItem();
		protected ModelItem m_ModelItem10000 = new ModelItem();

		public float m_AttractionDelay				= 0.01f;
		public float m_AttractionDistThreshold		= 0.25f;

		public virtual Color GetColor () { return new Color(1,0,1); }
		public virtual Color GetColorBackground() { return new Color (235f/255f, 68f/255f, 0f/255f); }
		public virtual Color GetColorLight () 
		{
			Color c = GetColor();
			float alpha = 0.5f;
			// Mixes the color halfway with white, so each channel becomes 0.5 + 0.5 × channel; the
			// default (1, 0, 1) gives (1, 0.5, 1).
			c.r = 1 - alpha + c.r*alpha;
			c.g = 1 - alpha + c.g*alpha;
			c.b = 1 - alpha + c.b*alpha;
			return c;
		}

		public virtual string GetModelPath () { return ""; }

		protected virtual void FindModel (string _PathName)
		{
			// GameObject.Find returns only active objects, so the template root must be active in
			// the scene when this runs.
			GameObject GO = GameObject.Find(_PathName);
			// On recupere les modeles
			m_ModelIcon1 = GO.transform.Find("Icon/Icon1").gameObject;
			m_ModelIcon10 = GO.transform.Find("Icon/Icon10").gameObject;
			m_ModelIcon100 = GO.transform.Find("Icon/Icon100").gameObject;
			// The thousands and ten-thousands icons are optional; a missing one stays null, and
			// CreateIcon then uses the hundreds icon.
			m_ModelIcon1000 = GO.transform.Find("Icon/Icon1000")?.gameObject;
			m_ModelIcon10000 = GO.transform.Find("Icon/Icon10000")?.gameObject;
			
			m_SpritePlus = GO.transform.Find("Icon/Plus").GetComponent<SpriteRenderer>().sprite;
			
			// Positif
			m_ModelItem1.m_Base = GO.transform.Find("Items/Item1/Item1").gameObject;
			// Ones, tens and hundreds each need all four variants in the scene; if a child is
			// missing, this lookup throws.
			m_ModelItem1.m_Neg = GO.transform.Find("Items/Item1/ItemNeg1").gameObject;	
			m_ModelItem1.m_Zero = GO.transform.Find("Items/Item1/ItemZero1").gameObject;	
			m_ModelItem1.m_Trace = GO.transform.Find("Items/Item1/Trace").gameObject;	
			
			m_ModelItem10.m_Base = GO.transform.Find("Items/Item10/Item10").gameObject;	
			m_ModelItem10.m_Neg = GO.transform.Find("Items/Item10/ItemNeg10").gameObject;	
			m_ModelItem10.m_Zero = GO.transform.Find("Items/Item10/ItemZero10").gameObject;	
			m_ModelItem10.m_Trace = GO.transform.Find("Items/Item10/Trace").gameObject;	
			
			m_ModelItem100.m_Base = GO.transform.Find("Items/Item100/Item100").gameObject;	
			m_ModelItem100.m_Neg = GO.transform.Find("Items/Item100/ItemNeg100").gameObject;	
			m_ModelItem100.m_Zero = GO.transform.Find("Items/Item100/ItemZero100").gameObject;	
			m_ModelItem100.m_Trace = GO.transform.Find("Items/Item100/Trace").gameObject;	
			
			// When a column's template group is absent, that column reuses the hundreds templates,
			// so its items look like hundreds.
			if (GO.transform.Find("Items/Item1000/Item1000") != null)
			{
				m_ModelItem1000.m_Base = GO.transform.Find("Items/Item1000/Item1000").gameObject;
				m_ModelItem1000.m_Neg = GO.transform.Find("Items/Item1000/ItemNeg1000").gameObject;
				m_ModelItem1000.m_Zero = GO.transform.Find("Items/Item1000/ItemZero1000").gameObject;
				m_ModelItem1000.m_Trace = GO.transform.Find("Items/Item100/Trace").gameObject;
			}
			else 
			{
				m_ModelItem1000.m_Base = m_ModelItem100.m_Base;
				m_ModelItem1000.m_Neg = m_ModelItem100.m_Neg;
				m_ModelItem1000.m_Zero = m_ModelItem100.m_Zero;
				m_ModelItem1000.m_Trace = m_ModelItem100.m_Trace;

			}
			
			if (GO.transform.Find("Items/Item10000/Item10000") != null)
			{
				m_ModelItem10000.m_Base = GO.transform.Find("Items/Item10000/Item10000").gameObject;
				m_ModelItem10000.m_Neg = GO.transform.Find("Items/Item10000/ItemNeg10000").gameObject;
				m_ModelItem10000.m_Zero = GO.transform.Find("Items/Item10000/ItemZero10000").gameObject;
				m_ModelItem10000.m_Trace = GO.transform.Find("Items/Item100/Trace").gameObject;	
			}
			else 
			{
				m_ModelItem10000.m_Base = m_ModelItem100.m_Base;
				m_ModelItem10000.m_Neg = m_ModelItem100.m_Neg;
				m_ModelItem10000.m_Zero = m_ModelItem100.m_Zero;
				m_ModelItem10000.m_Trace = m_ModelItem100.m_Trace;

			}

			// The templates are hidden so that only clones show; when larger columns reuse the
			// hundreds set, the same objects are simply hidden again.
			m_ModelItem1.SetActiveAll(false);
			m_ModelItem10.SetActiveAll(false);
			m_ModelItem100.SetActiveAll(false);
			m_ModelItem1000.SetActiveAll(false);
			m_ModelItem10000.SetActiveAll(false);

		}
		/// <summary>
		/// Columns 0 to 3 each pick their own set, and any column of 4 or more picks the
		/// ten-thousands set; a null result is logged and still returned.
		/// </summary>
		protected virtual GameObject GetModel (int _Column, BkItemBase.ModelType _ModelType)
		{
			// A null ones icon means the templates were never found, so the lookup is tried again.
			if (m_ModelIcon1 == null)
			{
				FindModel(GetModelPath());
			}
			GameObject GO = null;
			ModelItem item = null;
			if(_Column==0) item = m_ModelItem1;
			if(_Column==1) item = m_ModelItem10;
			if(_Column==2) item = m_ModelItem100;
			if(_Column==3) item = m_ModelItem1000;
			if(_Column>=4) item = m_ModelItem10000;
			
			if(_ModelType==BkItemBase.ModelType.Positiv) GO = item.m_Base;
			if(_ModelType==BkItemBase.ModelType.Negativ) GO = item.m_Neg;
			if(_ModelType==BkItemBase.ModelType.Zero) GO = item.m_Zero;
			if(_ModelType==BkItemBase.ModelType.Trace) GO = item.m_Trace;
			
			if (GO == null)
			{
				Debug.Log ("model non trouvé");
			}
			return GO;
			
		}
        public Sprite GetSpritePlus() { return m_SpritePlus; }

        public virtual GameObject CreateIcon (int column = 0)
		{
			if (m_ModelIcon1 == null)
			{
				FindModel(GetModelPath());
			}

			// Column 3 or 4 without its own icon uses the hundreds icon; every other column, such
			// as 0, 5 or -1, gets the ones icon.
			if (column==1) { return BkBasket2.Inst.instantiator.InstantiatePrefab (m_ModelIcon10); }
			if (column==2) { return BkBasket2.Inst.instantiator.InstantiatePrefab (m_ModelIcon100); }
			if (column==3) { return BkBasket2.Inst.instantiator.InstantiatePrefab (m_ModelIcon1000 != null ? m_ModelIcon1000 : m_ModelIcon100); }
			if (column==4) { return BkBasket2.Inst.instantiator.InstantiatePrefab (m_ModelIcon10000 != null ? m_ModelIcon10000 : m_ModelIcon100); }
			return BkBasket2.Inst.instantiator.InstantiatePrefab (m_ModelIcon1); 
		}
		protected virtual GameObject InstantiateModel (int _Column, BkItemBase.ModelType _ModelType)
		{
			GameObject model = GetModel(_Column,_ModelType); 
			// Clones are activated because their templates were hidden in FindModel.
			GameObject GO = BkBasket2.Inst.instantiator.InstantiatePrefab (model);
			GO.SetActive(true);
			return GO;
		}

		public virtual BkItemBase CreateItem (GameObject _Parent, Vector3 Pos, int _Column , BkItemBase.ModelType _ModelType)
		{
			GameObject G = InstantiateModel(_Column,_ModelType);
			BkItemBase item = G.GetComponent<BkItemBase>();
			item.m_GO = G;
			// The parent is set before the local position, so Pos is taken relative to _Parent.
			item.m_GO.transform.parent = _Parent.transform;
			item.m_GO.transform.localPosition = Pos;
			item.m_Pos = Pos;

			item.m_IsInHand = false;
			item.m_Column = _Column;
			
			item.m_ModelType = _ModelType;
			item.m_ModelNameStr = m_ModelNameStr;
			
			// The column's base value is kept for Positiv and Trace, negated for Negativ and set
			// to 0 for Zero.
			item.m_Value = BkTrayMgr.ColumnBase10(_Column);
			if(_ModelType==BkItemBase.ModelType.Negativ)	{ item.m_Value *=-1;}
			if(_ModelType==BkItemBase.ModelType.Zero)	{ item.m_Value =0;}
			return item;
		}

		public virtual void SetValue (BkItemBase _item, float V){}

		public virtual Vector3 GetItemSize(int _Column)
		{
			GameObject G = GetModel(_Column,BkItemBase.ModelType.Positiv); 
			// When no template is found, Vector2.one converts to (1, 1, 0).
			if(G==null) { return Vector2.one;}
			return G.transform.localScale;
		}
		public virtual Vector3 GetSeparationAtScaleOne (int Column)
		{
			// Every column gets the same spacing.
			return new Vector3(0.2f,0.2f,0);
		}
    }
}
