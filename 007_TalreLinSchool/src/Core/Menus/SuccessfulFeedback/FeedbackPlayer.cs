using System;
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

        public void Play()
        {
            End?.Invoke();
        }
    }
}
