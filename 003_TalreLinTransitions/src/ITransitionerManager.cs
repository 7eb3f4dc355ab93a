/*
 * Declares the contract for running a task between a transitioner's intro and outro, and for
 * reporting which of those phases is in progress.
 */
using System;
using Cysharp.Threading.Tasks;
using System.Threading;

namespace TalreLin.Transitions
{
    public interface ITransitionerManager
    {
        public enum TransitionState
        {
            NONE,
            INTRO,
            TASK,
            OUTRO
        }
        
        public TransitionState State { get; }
        
        public UniTask Transition(Func<CancellationToken, UniTask> task, CancellationToken cancellationToken = default, bool intro = true, bool outro = true);
    }
}
