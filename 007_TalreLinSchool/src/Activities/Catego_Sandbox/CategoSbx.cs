/*
 * Applies a CategoSandboxConfig to the sandbox scene. The six part flags go to m_PersoLab, and the
 * union and intersection boxes are shown or hidden. BornGO gives a spawned object's Dragable the
 * shared m_BoxBorn collider.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TalreLin.Core;
using TalreLin.Core.Test;
using TalreLin.School.Core.Sandbox;
using TalreLin.School.Core.Test;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Tools.PersoShape;

namespace TalreLin.School.Activities.Catego_Sandbox
{
	public class CategoSbx : ActivitySandboxController<CategoSandboxConfig>
	{

		[SerializeField]
		PersoLab m_PersoLab;

		[SerializeField]
		BoxCollider m_BoxBorn;

		[SerializeField]
		GameObject m_BoxIntersect;
		[SerializeField]
		GameObject m_BoxUnion;

		public override void ComputeConfig(CategoSandboxConfig config)
		{
			base.ComputeConfig(config);

			// The flags are passed by position in this order: Shape, Face, Color, Bras, Jambe,
			// Ruban.
			PersoLabConfig PLconfig = new PersoLabConfig(config.Shape, config.Face, config.Color, config.Bras, config.Jambe, config.Ruban);
			m_PersoLab.Configure(PLconfig );

			m_BoxUnion.SetActive(config.Union);
			m_BoxIntersect.SetActive(config.Intersection);

		}
		public void BornGO(GameObject _go)
        {
			// Objects without a Dragable are left untouched.
			Dragable drag = _go.GetComponentRecu<Dragable>();
			if (drag != null)
            {
				drag.m_BornBox = m_BoxBorn;
			}
        }
		/// <summary>
		/// The Component overload goes through the component's gameObject, so both overloads behave
		/// the same.
		/// </summary>
		public void BornGO(Component _ctp)
        {
			Dragable drag = _ctp.gameObject.GetComponentRecu<Dragable>();
			if (drag != null)
			{
				drag.m_BornBox = m_BoxBorn;
			}
		}
	}

}
