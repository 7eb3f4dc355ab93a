/*
 * Holds the demo state as three flags and raises OnDemoModeChanged with the recomputed IsDemoMode
 * whenever any flag is assigned. Installers set the flags, and mode components listen to the
 * event. The static queries ask the TreatmentsManager whether the register or end treatment for
 * the app's major version was received. The end key is the same one ScDemo reports when it starts
 * on its last page.
 */
using Cysharp.Threading.Tasks;
using TalreLin.Analytics;
using TalreLin.Treatments;
using System;
using System.Threading;

namespace TalreLin.School.Demo
{
	public class DemoManager
	{
		/// <summary>
		/// Display switches that ScDemo reads to swap or add pages of the walkthrough.
		/// </summary>
		[Serializable]
		public class Settings 
		{
			public bool showPanelFinalWithWebSiteLinks = false;
			public bool showGamesAndNoomBook = true;
			public bool showAssesInMethod = true;
		}

		public event DemoModeEvent OnDemoModeChanged;
		private bool productHasDemo = false;
		/// <summary>
		/// Each setter fires OnChangeDemoMode even when the value does not change, so listeners can
		/// get repeated notifications with the same result.
		/// </summary>
		public bool ProductHasDemo { get => productHasDemo; set { productHasDemo = value; OnChangeDemoMode(); } }
		
		private bool userHasSubscribedDemo = false;
		public bool UserHasSubscribedDemo { get => userHasSubscribedDemo; set { userHasSubscribedDemo = value; OnChangeDemoMode(); } }

		private bool userHasCompletedDemo = false;
		public bool UserHasCompletedDemo { get => userHasCompletedDemo; set { userHasCompletedDemo = value; OnChangeDemoMode(); } }

		public bool UserShouldPlayDemo => UserHasSubscribedDemo && !UserHasCompletedDemo;
		/// <summary>
		/// True only when all three flags line up: the product has a demo, the user subscribed and
		/// the user has not completed it; setting UserHasCompletedDemo to true turns it false.
		/// </summary>
		public bool IsDemoMode => ProductHasDemo && UserShouldPlayDemo;

		public static IObservable<bool> HasSubscribedDemoQuery(TreatmentsManager treatmentsManager)
		{
			return treatmentsManager.HasReceivedTreatment($"Teachers.Demo{AppInfoUtility.GetVersionMajor()}.Register");
		}

		public static IObservable<bool> HasCompletedDemoQuery(TreatmentsManager treatmentsManager)
		{
			return treatmentsManager.HasReceivedTreatment($"DBSchool.Demo{AppInfoUtility.GetVersionMajor()}.End");
		}

		public static async UniTask<bool> HasSubscribedDemoQueryAsync(TreatmentsManager treatmentsManager, CancellationToken cancellationToken)
		{
			return await treatmentsManager.HasReceivedTreatment($"Teachers.Demo{AppInfoUtility.GetVersionMajor()}.Register").ToUniTask(cancellationToken: cancellationToken);
		}

		public static async UniTask<bool> HasCompletedDemoQueryAsync(TreatmentsManager treatmentsManager, CancellationToken cancellationToken)
		{
			return await treatmentsManager.HasReceivedTreatment($"DBSchool.Demo{AppInfoUtility.GetVersionMajor()}.End").ToUniTask(cancellationToken: cancellationToken);
		}

		private void OnChangeDemoMode()
		{
			OnDemoModeChanged?.Invoke(IsDemoMode);
		}
	}
}
