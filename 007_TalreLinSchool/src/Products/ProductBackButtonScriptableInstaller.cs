/*
 * When the installer runs, it places one copy of the serialized back-button prefab under each root
 * object of the active scene that carries a Canvas. It creates the copies through the injected
 * instantiator, so they receive injection, and it binds nothing into the container.
 */
using TalreLin.School.Products.Menu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace TalreLin.School.Products
{
    [CreateAssetMenu(menuName = "TalreLin/School/ProductBackButtonScriptableInstaller", fileName = "ProductBackButtonScriptableInstaller")]
    public class ProductBackButtonScriptableInstaller : ScriptableObjectInstaller<ProductBackButtonScriptableInstaller>
    {
        [SerializeField]
        private ProductBackButton productBackButton;

        [Inject]
        private IInstantiator instantiator;
        
        public override void InstallBindings()
        {
            var activeScene = SceneManager.GetActiveScene();

            var rootObjects = activeScene.GetRootGameObjects();

            foreach (var rootObject in rootObjects)
            {
                var canvas = rootObject.GetComponent<Canvas>();
                // Only root objects are checked, so a Canvas nested deeper gets no button, while
                // several root canvases each get their own.
                if (canvas)
                    instantiator.InstantiatePrefab(productBackButton, canvas.transform);
            }
        }
    }
}
