/*
 * Binds the scene's StickerPackAnimationManager instance so that StickerPackTarget components can
 * have it injected.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Stickers.Views.StickerPack
{
	public class StickerPackAnimationManagerInstaller : MonoInstaller
	{
		[SerializeField]
		StickerPackAnimationManager manager;

		public override void InstallBindings()
		{
			Container.BindInstance(manager);
		}
	}
}
