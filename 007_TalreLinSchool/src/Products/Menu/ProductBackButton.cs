using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalreLin.School.Products.Menu
{
    /// <summary>
    /// The back button added under each root canvas: goes back to the first scene of the build (the launcher).
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ProductBackButton : MonoBehaviour
    {
        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => SceneManager.LoadScene(0));
        }
    }
}
