using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace TalreLin.Zenject.SceneContextHierarchy
{
    /// <summary>
    /// A button's scene load (an activity's home button: back to the hub): Load replaces the scene it is in by the
    /// serialized scene, loaded with the serialized relationship through this scene's loader.
    /// </summary>
    public class SceneContextMonoLoader : MonoBehaviour
    {
        [SerializeField] private string sceneName;
        [SerializeField] private LoadSceneRelationship relationship = LoadSceneRelationship.Sibling;

        [Inject] private ISceneContextLoader sceneContextLoader;

        public void Load()
        {
            _ = sceneContextLoader.LoadSceneAsync(sceneName, LoadSceneMode.Single, relationship);
        }
    }
}
