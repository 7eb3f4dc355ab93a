/*
 * Zenject installer asset for the school login flow. It registers one profile storage retriever,
 * bound to its interfaces and concrete type, and one school teacher/student login flow controller,
 * bound under its interfaces only.
 */
using TalreLin.AccountServices.Installers;
using TalreLin.School.Profiles;
using UnityEngine;
using Zenject;

namespace TalreLin.School.LoginAccess.TalreLin.AccountServices.Installers
{
	[CreateAssetMenu(menuName = "TalreLin/School/Create LoginAccessTeacherStudentFlowControllerInstaller", 
					  fileName = "LoginAccessTeacherStudentFlowControllerInstaller")]
	public class SchoolLoginAccessTeacherStudentFlowControllerInstaller : LoginAccessFlowController
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<ProfileStorageRetriever>().AsSingle();
			Container.BindInterfacesTo<SchoolTeacherStudentLoginFlowController>().AsSingle();
		}
	}
}
