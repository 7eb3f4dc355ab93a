/*
 * Checks the scene hierarchy that SceneContextLoader builds. A child scene loaded in Single mode
 * replaces only its siblings. It inherits bindings from its parent's container and gets its own
 * loader.
 */
using Cysharp.Threading.Tasks;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    public class SceneContextLoaderTests
    {
        private static void Register(string name)
        {
            // Each registered scene holds only a SceneContext.
            SceneTable.Register(name, scene => new GameObject("SceneContext").AddComponent<SceneContext>());
        }

        [Fact]
        public void SingleReplacesOnlyTheScenesAtItsLoadersLevel()
        {
            new Player.Session();
            Register("Parent");
            Register("HubA");
            Register("HubB");
            var project = ProjectContext.Instance.Container.Resolve<SceneContextLoader>();

            UniTask<ISceneContextLoader> loading = project.LoadSceneAsync("Parent", extraBindings: container => container.BindInstance("bound in Parent"));
            // Loads are asynchronous, so frames pass before GetResult or IsLoaded is checked.
            EngineLoop.Frames(3);
            ISceneContextLoader parent = loading.GetAwaiter().GetResult();
            parent.LoadSceneAsync("HubA");
            EngineLoop.Frames(3);
            // Single mode at the child level unloads HubA but keeps Parent.
            parent.LoadSceneAsync("HubB", LoadSceneMode.Single, LoadSceneRelationship.Child);
            EngineLoop.Frames(5);

            Assert.True(parent.IsLoaded("Parent"));
            Assert.False(parent.IsLoaded("HubA"));
            Assert.True(parent.IsLoaded("HubB"));
            DiContainer hub = project.Registry.GetContainerForScene(SceneManager.GetSceneByName("HubB"));
            // The string bound in Parent resolves in HubB, so HubB's container is a child of
            // Parent's.
            Assert.Equal("bound in Parent", hub.Resolve<string>());
            Assert.Same(parent, project.Registry.GetContainerForScene(SceneManager.GetSceneByName("Parent")).Resolve<ISceneContextLoader>());
            Assert.NotSame(parent, hub.Resolve<ISceneContextLoader>());
        }
    }
}
