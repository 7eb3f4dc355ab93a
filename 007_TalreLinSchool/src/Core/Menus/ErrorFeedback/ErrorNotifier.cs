using UnityEngine;

namespace TalreLin.School.Core.Menus.ErrorFeedback
{
    /// <summary>
    /// Tells the pupil an answer is wrong: plays the error sound.
    /// </summary>
    public class ErrorNotifier : MonoBehaviour
    {
        [SerializeField] private AudioClip errorClip;

        public void DisplayError()
        {
            AudioSource.PlayClipAtPoint(errorClip, Vector3.zero);
        }
    }
}
