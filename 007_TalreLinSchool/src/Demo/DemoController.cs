/*
 * Keeps the demo manager's subscribed and completed flags in step with the logged-in user. It
 * listens for user changes between Start and OnDestroy. On logout it clears the account ID and
 * both flags. On login it sets the account ID and chains two queries through the treatments
 * manager.
 */
using VALROVIA.Backend.UserBackend;
using System;
using UniRx;
using UnityEngine;
using VALROVIA.LoginAccess;
using Zenject;

namespace TalreLin.School.Demo
{
    public class DemoController : MonoBehaviour
    {
        [Inject] private ILoginAccessController loginAccessController;
        [Inject] private DemoManager demoManager;
        [Inject] private TalreLin.Treatments.TreatmentsManager treatmentsManager;

        private void Start()
        {
            loginAccessController.OnCurrentUserChanged += OnCurrentUserChanged;
        }

        private void OnDestroy()
        {
            loginAccessController.OnCurrentUserChanged -= OnCurrentUserChanged;
        }

        private void OnCurrentUserChanged(IUserInfo currentUser)
        {
            if (currentUser is null)
            {
                treatmentsManager.SetAccountID(null);
                demoManager.UserHasSubscribedDemo = false;
                demoManager.UserHasCompletedDemo = false;
                return;
            }

            treatmentsManager.SetAccountID(currentUser.Id);
            // Only a true subscription result goes on: it sets the subscribed flag and starts the
            // completion query. Merge with 1 runs those inner queries one at a time, and a false
            // result leaves both flags untouched. On error the completed flag is set true and the
            // exception logged. AddTo ties the subscription to this component.
            Observable.Merge(
                    DemoManager.HasSubscribedDemoQuery(treatmentsManager)
                        .Where(hasSubscribed => hasSubscribed)
                        .Do(hasSubscribed => demoManager.UserHasSubscribedDemo = hasSubscribed)
                        .Select(_ => DemoManager.HasCompletedDemoQuery(treatmentsManager)),
                    1
                )
                .Subscribe(hasCompleted => demoManager.UserHasCompletedDemo = hasCompleted, ex =>
                {
                    demoManager.UserHasCompletedDemo = true;
                    Debug.LogException(ex);
                })
                .AddTo(this);
        }
    }
}
