/*
 * Registers this object with the manager as a fly-to target for sticker pack glimpses while it is
 * enabled; when no manager is bound, enabling and disabling do nothing.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Stickers.Views.StickerPack
{
	public class StickerPackTarget : MonoBehaviour
	{
		[Inject(Optional = true)] StickerPackAnimationManager stickerPackManager;
		[SerializeField] int priority;

		public int Priority { get { return priority; } }

		void OnEnable()
		{
			if (stickerPackManager == null) {
				return;
			}
			stickerPackManager.AddTarget(this);
		}

		private void OnDisable()
		{
			if (stickerPackManager == null) {
				return;
			}
			stickerPackManager.RemoveTarget(this);
		}
	}
}
