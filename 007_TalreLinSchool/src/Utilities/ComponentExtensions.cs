using UnityEngine;
using Zenject;

namespace TalreLin.School.Utilities
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// A copy of the prefab, injected by the container of the scene the prefab sits in (the project's when it
        /// sits in none), and its T.
        /// </summary>
        public static T InstantiatePrefabForComponent<T>(this Component prefab)
        {
            DiContainer container = ProjectContext.Instance.Container;
            SceneContext context = container.Resolve<SceneContextRegistry>().TryGetSceneContextForScene(prefab.gameObject.scene);
            return (context != null ? context.Container : container).InstantiatePrefabForComponent<T>(prefab);
        }
    }
}
