using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Backend;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Reports
{
    /// <summary>
    /// Sends the profile's queued activity reports to the user backend: those left from before at start, then each new one
    /// as it is published. Sent reports leave the queue; reports not sent stay queued for the next try.
    /// </summary>
    public class ActivityReportSynchronizer : IInitializable, IDisposable
    {
        private readonly ActivityReportManager manager;
        private readonly IUserBackend backend;
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private bool sending;

        public ActivityReportSynchronizer(ActivityReportManager manager, IUserBackend backend)
        {
            this.manager = manager;
            this.backend = backend;
        }

        public void Initialize()
        {
            manager.onPublished += Send;
            Send();
        }

        public void Dispose()
        {
            manager.onPublished -= Send;
            cancellation.Cancel();
        }

        private void Send() => SendAsync().Forget();

        private async UniTask SendAsync()
        {
            if (sending)
            {
                return;
            }
            sending = true;
            try
            {
                // Reports published while sending are sent in the next round.
                var reports = manager.ReportsToSend;
                while (reports.Count > 0 && !cancellation.IsCancellationRequested)
                {
                    try
                    {
                        await backend.SendActivityReports(reports, cancellation.Token);
                    }
                    catch (Exception e) when (!(e is OperationCanceledException))
                    {
                        Debug.LogException(new ActivityReportNotSentException(reports[0], "Activity reports not sent", e));
                        return;
                    }
                    manager.RemoveSent(reports.Count);
                    reports = manager.ReportsToSend;
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                sending = false;
            }
        }
    }
}
