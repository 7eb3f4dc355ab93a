using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Activities.Quiz.Views
{
    /// <summary>
    /// The teacher's bar to go to the previous or next config of a quiz.
    /// </summary>
    public class ActivityQuizConfigNavigationView : MonoBehaviour
    {
        [SerializeField] private Button previousButton;
        [SerializeField] private Button nextButton;

        private ActivityQuizProgressionController progressionController;

        void Start()
        {
            previousButton.onClick.AddListener(() => progressionController?.PreviousConfig());
            nextButton.onClick.AddListener(() => progressionController?.NextConfig());
        }

        public void SetProgressionController(ActivityQuizProgressionController progressionController)
        {
            this.progressionController = progressionController;
        }
    }
}
