/*
 * An error indicator driven by "show" and "hide" animator triggers, with a sound on show; the
 * isShowing flag turns repeated Show or Hide calls into no-ops, so triggers don't stack.
 */
using UnityEngine;

namespace VALROVIA.WordProblem
{
    [RequireComponent(typeof(Animator))]
    public class ErrorSign : MonoBehaviour
    {
        Animator animator;
        bool isShowing;
        AudioSource audioSource;

        void Awake()
        {
            animator = GetComponent<Animator>();
            audioSource = GetComponent<AudioSource>();
        }

        public void Show()
        {
            if (isShowing)
                return;

            isShowing = true;
            animator.SetTrigger("show");
            audioSource.Play();
        }

        public void Hide()
        {
            if (!isShowing)
                return;

            isShowing = false;
            animator.SetTrigger("hide");
        }
    }
}
