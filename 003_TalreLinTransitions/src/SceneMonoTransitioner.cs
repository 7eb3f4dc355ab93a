/*
 * Exposes a SceneTransitioner as a scene component: it builds the transitioner in Awake from the
 * serialized settings and forwards Intro, Outro and Dispose to it.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalreLin.Transitions
{
    public class SceneMonoTransitioner : MonoTransitioner
    {
        [SerializeField] private SceneTransitioner.Settings settings;
        
        private SceneTransitioner sceneTransitioner;
        
        /// <summary>
        /// An Intro or Outro call that comes before Awake would reach a null sceneTransitioner, so
        /// the component must be awake first.
        /// </summary>
        private void Awake()
        {
            sceneTransitioner = new SceneTransitioner(settings);
        }
        
        public override UniTask Intro(CancellationToken cancellationToken = default)
        {
            return sceneTransitioner.Intro(cancellationToken);
        }

        public override UniTask Outro(CancellationToken cancellationToken = default)
        {
            return sceneTransitioner.Outro(cancellationToken);
        }
        
        public override void Dispose()
        {
            sceneTransitioner?.Dispose();
        }
    }
}
