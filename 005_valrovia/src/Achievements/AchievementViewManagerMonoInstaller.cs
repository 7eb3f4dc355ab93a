/*
 * Scene-attached installer that passes its inspector-set settings on to the achievement view
 * manager installer.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.Achievements
{
	public class AchievementViewManagerMonoInstaller : MonoInstaller
	{
		[SerializeField]
		[InjectOptional]
		AchievementViewSettings settings;

		public override void InstallBindings()
		{
			AchievemenViewManagerInstaller.Install( this.Container, settings );
		}
	}
}
