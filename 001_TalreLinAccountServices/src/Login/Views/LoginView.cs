using System;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Login.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.AccountServices.Login.Views
{
    /// <summary>
    /// The sign-in screen: a name field, a teacher toggle (off: a student signs in) and a sign-in button. A user
    /// signed in before goes on without the form. A refused sign-in is shown on the error text and the form stays.
    /// </summary>
    public class LoginView : MonoBehaviour
    {
        [Inject] private ILoginFlowController loginFlow;

        [SerializeField] private InputField nameField;
        [SerializeField] private Toggle teacherToggle;
        /// <summary>On: the home account (a player at home) signs in.</summary>
        [SerializeField] private Toggle homeToggle;
        [SerializeField] private Button signInButton;
        [SerializeField] private Text errorText;

        private void Start()
        {
            signInButton.onClick.AddListener(OnSignInClicked);
            if (loginFlow.CanResume)
            {
                Run(() => loginFlow.Resume()).Forget();
            }
        }

        private void OnSignInClicked()
        {
            var userType = homeToggle.isOn ? UserType.Player : teacherToggle.isOn ? UserType.Teacher : UserType.Student;
            Run(() => loginFlow.SignIn(nameField.text, userType)).Forget();
        }

        private async UniTask Run(Func<UniTask> flow)
        {
            signInButton.interactable = false;
            errorText.text = "";
            try
            {
                await flow();
            }
            catch (LoginException exception)
            {
                Debug.Log("login error: " + exception.Message);
                errorText.text = exception.Message;
            }
            catch (OperationCanceledException)
            {
                Debug.Log("login cancelled");
            }
            finally
            {
                // The screen is gone once play has started.
                if (this != null)
                {
                    signInButton.interactable = true;
                }
            }
        }
    }
}
