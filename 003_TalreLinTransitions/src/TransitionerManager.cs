/*
 * Runs a task between a transitioner's intro and outro, allows only one active transition at a
 * time, and tracks its phase in state, which waiting callers poll.
 */
using System;
using Zenject;
using Cysharp.Threading.Tasks;
using System.Threading;

namespace TalreLin.Transitions
{
    public class TransitionerManager : ITransitionerManager
    {
        /// <summary>
        /// Zenject factory; the parameterless overload asks it for a fresh transitioner on every
        /// call.
        /// </summary>
        private IFactory<ITransitioner> transitionerFactory;
        private ITransitioner current;
        private ITransitionerManager.TransitionState state;
        
        public TransitionerManager(IFactory<ITransitioner> transitionerFactory)
        {
            this.transitionerFactory = transitionerFactory;
        }
        
        public ITransitionerManager.TransitionState State => state;

        public async UniTask Transition(Func<CancellationToken, UniTask> task, CancellationToken cancellationToken = default, bool intro = true, bool outro = true)
        {
            await Transition(transitionerFactory.Create(), task, cancellationToken, intro, outro);
        }

        public async UniTask Transition(ITransitioner transitioner, Func<CancellationToken, UniTask> task, CancellationToken cancellationToken = default, bool intro = true, bool outro = true)
        {
            // current also serves as the busy flag: a non-null value means a transition is
            // running.
            if (current == null)
            {
                current = transitioner;
                try
                {
                    if (intro)
                    {
                        state = ITransitionerManager.TransitionState.INTRO;
                        await current.Intro(cancellationToken);
                    }
                    
                    state = ITransitionerManager.TransitionState.TASK;
                    await task.Invoke(cancellationToken);
                    
                    if (outro)
                    {
                        state = ITransitionerManager.TransitionState.OUTRO;
                        await current.Outro(cancellationToken);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    // Runs on success, failure or cancellation, so the transitioner is always
                    // disposed and the manager returns to NONE, ready to accept a new transition.
                    current?.Dispose();
                    current = null;
                    state = ITransitionerManager.TransitionState.NONE;
                }
            }
            else
            {
                switch (state)
                {
                    case ITransitionerManager.TransitionState.OUTRO:
                        // Checks each frame until the active transition's finally block resets
                        // state. The retry passes only the transitioner, the task and the token,
                        // so it runs with intro and outro both on.
                        await UniTask.WaitUntil(() => state == ITransitionerManager.TransitionState.NONE,
                            cancellationToken: cancellationToken);
                        await Transition(transitioner, task, cancellationToken);
                        break;
                    default:
                        // During INTRO or TASK, the nested task runs at once inside the active
                        // transition, with no intro or outro of its own; the transitioner passed
                        // in goes unused.
                        await task.Invoke(cancellationToken);
                        break;
                }
            }
        }
    }
}
