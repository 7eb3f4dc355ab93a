/*
 * Shows a view for the intro and hides it for the outro, each followed by a fixed wait.
 */
using System;
using Cysharp.Threading.Tasks;
using System.Threading;
using valrovia.ViewSystem;

namespace TalreLin.Transitions
{
    public class ViewTransitioner : MonoTransitioner
    {
        [UnityEngine.SerializeField] private valrovia.ViewSystem.View view;

        [UnityEngine.SerializeField] private float introDuration = 0.3f;
        [UnityEngine.SerializeField] private float outroDuration = 0.3f;
        
        public override async UniTask Intro(CancellationToken cancellationToken = default)
        {
            view.SetVisible(true);
            // The wait uses this component's destroy token, so it ends early if the GameObject is
            // destroyed; with the default 0.3, callers resume 300 ms after SetVisible.
            await UniTask.Delay(TimeSpan.FromSeconds(introDuration), cancellationToken: this.GetCancellationTokenOnDestroy());
        }
        
        public override async UniTask Outro(CancellationToken cancellationToken = default)
        {
            view.SetVisible(false);
            await UniTask.Delay(TimeSpan.FromSeconds(outroDuration), cancellationToken: this.GetCancellationTokenOnDestroy());
        }

        public override void Dispose()
        {
        }
    }
}
