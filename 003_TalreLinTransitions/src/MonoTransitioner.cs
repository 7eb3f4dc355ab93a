/*
 * Base component for transitioners placed in a scene; subclasses supply Intro, Outro and Dispose.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace TalreLin.Transitions
{
    public abstract class MonoTransitioner : MonoBehaviour, ITransitioner
    {
        public abstract UniTask Intro(CancellationToken cancellationToken = default);
        
        public abstract UniTask Outro(CancellationToken cancellationToken = default);
        
        public abstract void Dispose();
        
        /// <summary>
        /// Starts Intro without awaiting it, so void callers can use it; failures are not returned
        /// to the caller.
        /// </summary>
        public void IntroTest()
        {
            Intro().Forget();
        }
        
        public void OutroTest()
        {
            Outro().Forget();
        }
    }
}
