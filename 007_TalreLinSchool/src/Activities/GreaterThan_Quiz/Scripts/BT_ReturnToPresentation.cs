/*
 * Loads the scene named ScDemo asynchronously through the injected scene-context loader when this
 * object receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Zenject;
using TalreLin.Zenject.SceneContextHierarchy;

namespace TalreLin.School.Activities.GreaterThan_Quiz.Scripts
{
    public class BT_ReturnToPresentation : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Filled in by Zenject injection, and the click handler relies on it being set.
        /// </summary>
        [Inject] private ISceneContextLoader sceneManager;

        #region IPointerClickHandler implementation

        public void OnPointerClick(PointerEventData pointerEventData)
        {
            sceneManager.LoadSceneAsync("ScDemo");
        }

        #endregion
    }
}
