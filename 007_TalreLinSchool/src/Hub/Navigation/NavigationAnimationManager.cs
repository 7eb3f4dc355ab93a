using TalreLin.School.Core.Progression;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Hub.Navigation
{
    /// <summary>
    /// Moves the hub between its screens (one object per screen type; the others hidden), remembers the last one in
    /// the status, and locks or unlocks the access to a session's intermediate activities.
    /// </summary>
    public class NavigationAnimationManager : MonoBehaviour
    {
        public delegate void Callback();

        /// <summary>
        /// The screens' objects, in the order of <see cref="ScreenType"/>; a screen type with none is left out.
        /// </summary>
        [SerializeField] private GameObject[] screens = new GameObject[0];
        [SerializeField] private GameObject intermediateLock;

        [Inject] private StatusManager status;

        /// <summary>
        /// Shows the screen and runs the callback that builds it. The screen's animation is not played, whatever its
        /// direction (-1: the screen's own).
        /// </summary>
        public void ChangeScreen(ScreenType screen, int direction, Callback callback)
        {
            for (int i = 0; i < screens.Length; i++)
            {
                if (screens[i] != null)
                {
                    screens[i].SetActive(i == (int)screen);
                }
            }
            status.Status.hubLastScreen = screen;
            callback?.Invoke();
        }

        public void RelockIntermediateSession()
        {
            intermediateLock.SetActive(true);
        }

        public void UnlockIntermediateSession()
        {
            intermediateLock.SetActive(false);
        }
    }
}
