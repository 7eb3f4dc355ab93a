/*
 * Sets the colour of the material returned by GetMat on the serialized background renderer to
 * m_Col, once, when the component wakes.
 */
namespace TalreLin.School.Activities._Quarantine.Template
{
	using UnityEngine;

	using TalreLin.School.Core.Activities.Quiz.Views;

	public class AppGameBase : MonoBehaviour
	{
		[SerializeField]
		private Renderer m_Fond;

		[SerializeField]
		private Color m_Col = Color.white;

		public ActivityQuizConfigNavigationView m_ConfNav;

		private void Awake()
		{
			m_Fond.GetMat().color = m_Col;
		}
	}
}
