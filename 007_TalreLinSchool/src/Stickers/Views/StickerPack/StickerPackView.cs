/*
 * Entity property for a sticker pack that exposes its Sliceable and runs the arrival animation as
 * a coroutine, which ends only after FinishArrival is called.
 */
using System.Collections;
using TalreLin.School.Activities.SliceNumbers_Quiz.SliceSystem;
using UnityEngine;
using TalreLin.Entities;

namespace TalreLin.School.Stickers.Views.StickerPack
{
	public class StickerPackView : EntityProperty
	{
		public Sliceable Sliceable { get { return sliceable; } }

		[SerializeField] private Activities.SliceNumbers_Quiz.SliceSystem.Sliceable sliceable;
		[SerializeField] private Animator animator;
		private bool arrivalFinished;

		public IEnumerator ArrivalAnimation() {
			animator.SetBool("Arrival", true);
			// The flag is cleared after the Animator bool is set, so a FinishArrival call made
			// before this coroutine starts does not end it.
			arrivalFinished = false;
			yield return new WaitWhile(() => !arrivalFinished);
		}

		public void FinishArrival() {
			arrivalFinished = true;
		}
	}
}
