/*
 * Asset-based scene transitioner: each Intro instantiates the configured prefab, or loads it from
 * Resources, keeps it alive across scene loads and plays its intro. Outro plays the outro, then
 * disposes and destroys the instance, and only after that unloads unused assets when asked.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace TalreLin.Transitions
{
    [CreateAssetMenu(menuName = "TalreLin/Account Services/Create ScriptableSceneTransitioner", fileName = "ScriptableSceneTransitioner", order = 0)]
    public class ScriptableSceneTransitioner : ScriptableObject, ITransitioner
    {
        [SerializeField] private SceneTransitioner.Settings settings;
        
        private MonoTransitioner sceneTransitioner;
        
        public UniTask Intro(CancellationToken cancellationToken = default)
        {
            sceneTransitioner = Instantiate(
                settings.prefab ? settings.prefab : Resources.Load<MonoTransitioner>(
                    settings.resourcePath
                )
            );
            DontDestroyOnLoad(sceneTransitioner.gameObject);
            return sceneTransitioner.Intro(cancellationToken);
        }

        /// <summary>
        /// Dispose runs before the optional asset unload, the reverse of the order in
        /// SceneTransitioner.
        /// </summary>
        public async UniTask Outro(CancellationToken cancellationToken = default)
        {
            await sceneTransitioner.Outro(cancellationToken);
            Dispose();
            
            if (settings.unloadAssets)
                await Resources.UnloadUnusedAssets();
        }
        
        /// <summary>
        /// Calls the instance's own Dispose before destroying its GameObject; the field keeps
        /// pointing at that object until the next Intro replaces it.
        /// </summary>
        public void Dispose()
        {
            if (sceneTransitioner != null)
            {
                sceneTransitioner.Dispose();
                if (sceneTransitioner.gameObject != null)
                    Destroy(sceneTransitioner.gameObject);
            }
        }
    }
}
