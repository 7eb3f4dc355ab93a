using System;
using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;
using Zenject;

namespace TalreLin.Zenject.SceneContextHierarchy
{
    /// <summary>
    /// Loads scenes at one level of the scene context hierarchy: the project's, or the scene that this loader belongs to.
    /// </summary>
    public interface ISceneContextLoader
    {
        /// <summary>
        /// Loads a scene whose context is a child of this level (Child), of this level's parent (Sibling) or of the
        /// project (None), and returns the loaded scene's own loader. Single replaces only the scenes at that level.
        /// </summary>
        UniTask<ISceneContextLoader> LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single,
            LoadSceneRelationship relationship = LoadSceneRelationship.Child, Action<DiContainer> extraBindings = null,
            Action<DiContainer> extraBindingsLate = null);

        UniTask UnloadSceneAsync(string sceneName);

        bool IsLoaded(string sceneName);
    }
}
