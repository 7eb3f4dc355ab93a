/*
 * Starts the demo when its button is clicked. Inside a transition run by the transitioner manager,
 * it loads the profile context scene. It then loads the demo scene as its child, using the loader
 * that the first load returns.
 */
using Cysharp.Threading.Tasks;
using TalreLin.Transitions;
using TalreLin.Zenject.SceneContextHierarchy;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Demo
{
    public class DemoLauncher : MonoBehaviour
    {
        [Inject]
        private SceneContextLoader profileContextManager;
        [Inject]
        private ITransitionerManager transitionerManager;

        [SerializeField]
        private Button button;

        private void Start()
        {
            button.onClick.AddListener(OnClickHandler);
        }

        private void OnClickHandler()
        {
            // The returned task is not awaited; Launch logs its own exceptions.
            Launch();
        }

        async UniTask Launch()
        {
            try
            {
                // Exceptions from the transition or either scene load are logged here instead of
                // reaching the click handler.
                await transitionerManager.Transition(async token =>
                {
                    UniTask<ISceneContextLoader> loaderManager = profileContextManager
                        .LoadSceneAsync("DemoProfileContext", LoadSceneMode.Single);

                    // The child load has to start from the loader produced by the first load, so
                    // the first is awaited before chaining.
                    loaderManager = (await loaderManager)
                        .LoadSceneAsync("ScDemo", LoadSceneMode.Single, LoadSceneRelationship.Child);

                    await loaderManager;
                });
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

    }
}
