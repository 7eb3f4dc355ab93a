/*
 * Shows one choice at a time and answers it through an AsyncSubject. DisplayRequest fills the
 * texts, shows the dialog and returns a fresh subject; a button press passes its choice to Answer,
 * and Dispose ends the request with no answer. The answer field also serves as the waiting flag,
 * so it is cleared before the dialog hides and before the subject completes.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;

namespace TalreLin.AccountServices.UserDialog.Choice
{
    /// <summary>
    /// The choice dialog: a title, a message and an ok button, with a cancel button when the
    /// request has a cancel text. It answers true for ok and false for cancel, then hides.
    /// </summary>
    public class ChoiceUserDialog : View, IUserDialog<bool>, IUserDialogProvider<bool>
    {
        [SerializeField] private Text title;
        [SerializeField] private Text message;
        [SerializeField] private Button okButton;
        [SerializeField] private Text okText;
        [SerializeField] private Button cancelButton;
        [SerializeField] private Text cancelText;

        private AsyncSubject<bool> answer;

        public Type RequestType => typeof(bool);

        public bool IsWaitingForUser => answer != null;

        public bool Cancellable { get; private set; }

        private void Awake()
        {
            okButton.onClick.AddListener(() => Answer(true));
            cancelButton.onClick.AddListener(() => Answer(false));
        }

        public IObservable<bool> Request(string title, string message, string ok, string cancel, params object[] args)
        {
            return DisplayRequest(title, message, ok, cancel, args);
        }

        public IObservable<bool> DisplayRequest(string title, string message, string ok, string cancel, params object[] args)
        {
            this.title.text = title;
            this.message.text = message;
            okText.text = ok;
            // A null cancel text removes the cancel button, while an empty string still makes the
            // dialog cancellable with a blank button.
            cancelText.text = cancel ?? "";
            Cancellable = cancel != null;
            cancelButton.gameObject.SetActive(Cancellable);
            answer = new AsyncSubject<bool>();
            SetVisible(true);
            return answer;
        }

        /// <summary>
        /// Ends the dialog unanswered.
        /// </summary>
        public void Dispose()
        {
            var ended = answer;
            answer = null;
            SetVisible(false);
            // Completing without OnNext ends the subscribers with no value.
            ended?.OnCompleted();
        }

        /// <summary>
        /// Presses are ignored when nothing waits, such as a second tap after the dialog has
        /// answered.
        /// </summary>
        private void Answer(bool choice)
        {
            var answered = answer;
            if (answered == null)
            {
                return;
            }
            // The field is cleared before observers run, so an observer that opens a new request
            // here gets a fresh subject that this call won't complete.
            answer = null;
            SetVisible(false);
            // AsyncSubject hands out its last value only on OnCompleted, so both calls are needed
            // for observers to see the choice.
            answered.OnNext(choice);
            answered.OnCompleted();
        }
    }
}
