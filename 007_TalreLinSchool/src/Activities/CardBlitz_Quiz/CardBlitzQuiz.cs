using TalreLin.School.Core.Activities;
using UnityEngine;

namespace TalreLin.School.Activities.CardBlitz_Quiz
{
    /// <summary>
    /// The card blitz quiz's opening: its action queue waits for a click on the curtain (ActionCurtainWaitClick), then
    /// lifts the curtain.
    /// </summary>
    public class CardBlitzQuiz : ActivityController
    {
        [SerializeField] private GameObject m_Curtain;

        protected override void StartInternal()
        {
            var steps = new ActionSerie();
            steps.AddAction(new ActionCurtainWaitClick());
            steps.AddAction(() => m_Curtain.SetActive(false));
            actionManager.Add(steps);
        }
    }
}
