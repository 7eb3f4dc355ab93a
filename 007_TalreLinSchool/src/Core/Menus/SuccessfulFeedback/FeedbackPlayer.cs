using System;
using System.Collections;
using UnityEngine;

namespace TalreLin.School.Core.Menus.SuccessfulFeedback
{
    /// <summary>
    /// Plays the success feedback and tells End when it is over.
    /// </summary>
    public class FeedbackPlayer : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
        }

        public event Action End;

        /// <summary>
        /// The feedback's animation is not drawn here, so it is over on the next frame: End is told then, after the
        /// caller of Play has listened to it.
        /// </summary>
        public void Play()
        {
            StartCoroutine(EndNextFrame());
        }

        private IEnumerator EndNextFrame()
        {
            yield return null;
            End?.Invoke();
        }
    }
}
