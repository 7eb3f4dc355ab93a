/*
 * Zenject installer that binds achievement view settings and a single shared achievement menu view
 * manager.
 */
using Zenject;

namespace VALROVIA.Achievements
{
	public class AchievemenViewManagerInstaller : Installer<AchievementViewSettings, AchievemenViewManagerInstaller>
	{
		[Inject]
		AchievementViewSettings settings;
		public override void InstallBindings()
		{
			// Keeps an existing settings binding instead of adding a duplicate one.
			if ( !Container.HasBinding<AchievementViewSettings>() )
			{
				Container.BindInstance( settings );
			}
			Container.BindInterfacesAndSelfTo<AchievementMenuViewManager>().AsSingle();


		}
	}
}
