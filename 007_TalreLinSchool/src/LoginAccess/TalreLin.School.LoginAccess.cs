/*
 * Loads the ScLoginAccess scene as soon as this component starts.
 */
using UnityEngine;

namespace TalreLin.School.LoginAccess
{
	public class LoginAccessSceneLoader : MonoBehaviour
	{
		private void Start()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("ScLoginAccess");
		}
	}
}
