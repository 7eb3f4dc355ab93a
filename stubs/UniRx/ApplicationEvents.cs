// Replacement for UniRx: the source of EveryApplicationFocus/EveryApplicationPause, a hidden behaviour receiving the engine's application messages.
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    internal sealed class ApplicationEvents : MonoBehaviour
    {
        static ApplicationEvents current;

        internal readonly Subject<bool> focus = new Subject<bool>();
        internal readonly Subject<bool> pause = new Subject<bool>();

        // One per world: made again after the engine drops its objects.
        public static ApplicationEvents Current
        {
            get
            {
                if (current == null)
                {
                    var gameObject = new GameObject("UniRx.ApplicationEvents");
                    DontDestroyOnLoad(gameObject);
                    current = gameObject.AddComponent<ApplicationEvents>();
                }
                return current;
            }
        }

        void OnApplicationFocus(bool hasFocus) => focus.OnNext(hasFocus);

        void OnApplicationPause(bool paused) => pause.OnNext(paused);

        void OnDestroy()
        {
            focus.OnCompleted();
            pause.OnCompleted();
        }
    }
}
