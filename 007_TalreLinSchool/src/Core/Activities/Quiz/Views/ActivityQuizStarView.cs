/*
 * Star icon that can play its "achieve" trigger, or jump straight to an achieved or unachieved
 * look; the achieved flag is read back from whether the star object is active.
 */
using UnityEngine;
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Activities.Quiz.Views
{
    public class ActivityQuizStarView : valrovia.ViewSystem.View
    {
        [SerializeField]
        private GameObject star;
        [SerializeField]
        private Animator animator;

        public void Achieve()
        {
            animator.SetTrigger("achieve");
        }
        public bool Achieved
        {
            get
            {
                return star.gameObject.activeInHierarchy;
            }
            set
            {
                // Jumps the animator straight to the state, where Achieve instead plays the
                // transition.
                animator.Play(value ? "Achieved" : "Unachieved");
                star.gameObject.SetActive(value);
            }
        }
    }
}
