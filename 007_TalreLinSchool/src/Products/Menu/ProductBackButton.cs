using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalreLin.School.Products.Menu
{
    /// <summary>
    /// The back button added under each root canvas: goes back to the product launcher scene.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ProductBackButton : MonoBehaviour
    {
        [SerializeField] private string launcherScene = "ScProductMenu";

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => SceneManager.LoadScene(launcherScene));
        }
    }
}
