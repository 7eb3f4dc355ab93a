/*
 * Base for every basket item: it holds the item's column, sign type and value, moves the visual
 * GameObject it wraps, and toggles its physics. Start picks the visual and turns physics off, and
 * a model fills the fields when it creates an item.
 */
using UnityEngine;

namespace VALROVIA.Basket {
    public abstract class BkItemBase : Touchable
    {
		public bool m_IsInHand = false;
		public bool m_IsInAnimation = false;
		public int m_Column = 0;
		public ModelType m_ModelType = ModelType.Positiv;
		public float m_Value = 0;
		public Vector3 m_Pos = Vector3.zero; 
		protected Rigidbody m_Rigidbody;

		public string m_ModelNameStr;

		public bool m_AlreadyClicked = false;

		public GameObject m_GO;

		public bool m_ApplyCount = false;

		/// <summary>
		/// Base is an alias of Positiv, not a fifth kind.
		/// </summary>
		public enum ModelType { Positiv, Zero , Negativ , Trace, Base = Positiv };
		public abstract string GetModelNameStr();

		/// <summary>
		/// Classifies by sign only, so both 0.0 and -0.0 give Zero.
		/// </summary>
		public static BkItemBase.ModelType GetModelType(float Val)
		{
			if(Val>0) { return ModelType.Positiv;}
			if(Val<0) { return ModelType.Negativ;}
			return ModelType.Zero;
		}

		void Start ()
		{
			if (m_GO == null)
			{
				// GetComponentInChildren also checks this object itself.
				m_GO = GetComponentInChildren<SpriteRenderer>().gameObject;
			}
			m_Rigidbody = GetComponent<Rigidbody>();
			ActivatePhysic(false);
		}

		/// <summary>
		/// Clearing m_GO makes isAlive return false; the position methods dereference m_GO, so they
		/// must not be called after this.
		/// </summary>
		public virtual void Destroy ()
		{
			Destroy(m_GO);
			m_GO = null;
		}

		public bool isAlive () { return m_GO != null;}

		public virtual Vector3 GetPos ()
		{
			return m_GO.transform.position;
		}
		public virtual Vector3 GetLocalPos ()
		{
			return m_GO.transform.localPosition;
		}
		public virtual void SetPos (Vector3 P) 
		{
			m_GO.transform.position = P;
			m_Pos = P;
		}
		public virtual void SetLocalPos (Vector3 P) 
		{
            m_GO.transform.localPosition = P;
			m_Pos = m_GO.transform.position;
		}
        public virtual void SetIsInBasket (bool _b) { }

        /// <summary>
        /// Turning physics off makes the child rigidbody kinematic and disables this object's solid
        /// colliders; trigger colliders are left as they are.
        /// </summary>
        public virtual void ActivatePhysic(bool _b)
		{
			{
				Rigidbody rb = m_GO.GetComponentInChildren<Rigidbody>();
				if (rb)
				{
					rb.isKinematic = !_b;
				}
			}
			{
				Collider[] colliders = gameObject.GetComponents<Collider>();
				for(int i = 0 ; i < colliders.Length ; i++)
				{
					if (!colliders[i].isTrigger)
					{
						colliders[i].enabled = _b;
					}
				}
			}
		}

		/// <summary>
		/// Creates a Zero-type item with the same local position, column and parent, and leaves
		/// this item in place.
		/// </summary>
		public virtual BkItemBase CopyToZero (BkModelBase _Model)
		{
			m_Pos = m_GO.transform.localPosition;

			BkItemBase item = _Model.CreateItem(m_GO.transform.parent.gameObject, m_Pos, m_Column, ModelType.Zero);
			item.gameObject.SetActive(true);

			return item;
		}

		public virtual void FX_BasketMove(float Dx) {}
		public virtual void FX_Shake(float t) 
		{
			Vector3 angle = Vector3.zero;
			// Multiplies a fast sine by a slow one and cubes the result; cubing keeps the sign and
			// damps small swings, so a product of 0.5 gives 1.875 degrees and the peak stays
			// within 15.
			angle.z = Mathf.Sin(t*20)*Mathf.Sin(t*3.0f);
			angle.z = 15*angle.z*angle.z*angle.z;
			m_GO.transform.eulerAngles = angle;
		}

    }
}
