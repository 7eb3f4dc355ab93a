/*
 * Spawns a transition prefab for the length of one transition. Intro instantiates it and marks it
 * to survive scene loads, and Outro plays its outro, can unload unused assets, then destroys it.
 * Intro must run before Outro, because Outro uses the instance that Intro created.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalreLin.Transitions
{
    public class SceneTransitioner : ITransitioner
    {
        private readonly Settings settings;
        private MonoTransitioner transitioner;
        
        [Serializable]
        public class Settings
        {
            public string resourcePath;
            public MonoTransitioner prefab;
            public bool unloadAssets;
        }
        
        public SceneTransitioner(Settings settings)
        {
            this.settings = settings;
        }
        
        public UniTask Intro(CancellationToken cancellationToken = default)
        {
            // Uses the serialized prefab when one is assigned; otherwise it loads the prefab from
            // Resources at resourcePath.
            transitioner = UnityEngine.Object.Instantiate(
                settings.prefab ? settings.prefab : Resources.Load<MonoTransitioner>(
                        settings.resourcePath
                    )
                );
            UnityEngine.Object.DontDestroyOnLoad(transitioner);
            return transitioner.Intro(cancellationToken);
        }

        public async UniTask Outro(CancellationToken cancellationToken = default)
        {
            await transitioner.Outro(cancellationToken);
            
            if (settings.unloadAssets)
                await Resources.UnloadUnusedAssets();
            
            Dispose();
        }
        
        public void Dispose()
        {
            // Unity's null check also treats a destroyed object as null; the field is always
            // cleared, so a second call does nothing.
            if (transitioner != null && transitioner.gameObject != null)
                UnityEngine.Object.Destroy(transitioner.gameObject);
            transitioner = null;
        }
    }
}
