/*
 * Plays an Animator trigger for the intro and the outro, then waits a fixed time set in the
 * inspector, so the awaited length comes from these fields and not from the animation itself.
 */
using System;
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace TalreLin.Transitions
{
    public class AnimatorTransitioner : MonoTransitioner
    {
        [SerializeField] private Animator animator;
        [SerializeField] private string introTrigger;
        [SerializeField] private string outroTrigger;
                
        [SerializeField] private float introDuration = 0.4f;
        [SerializeField] private float outroDuration = 0.4f;
        
        public override async UniTask Intro(CancellationToken cancellationToken = default)
        {
            animator.SetTrigger(introTrigger);
            // With the default 0.4, the caller resumes 400 ms after the trigger is set; cancelling
            // the token ends only the wait, and the animator keeps playing.
            await UniTask.Delay(TimeSpan.FromSeconds(introDuration), cancellationToken: cancellationToken);
        }
        
        private TimeSpan GetCurrentStateAnimationDuration()
        {
            return TimeSpan.FromSeconds(animator.GetCurrentAnimatorStateInfo(0).length + animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
        }
        
        public override async UniTask Outro(CancellationToken cancellationToken = default)
        {
            animator.SetTrigger(outroTrigger);
            await UniTask.Delay(TimeSpan.FromSeconds(outroDuration), cancellationToken: cancellationToken);
        }

        public override void Dispose()
        {
        }
    }
}
