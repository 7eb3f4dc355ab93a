/*
 * Runs the demo walkthrough as a set of pages, showing one entry of LText at a time. Settings can
 * swap some pages before the first one is shown. Activity buttons set a config file, load a gym
 * scene and advance the static page index, so the next ScDemo instance opens further along. The
 * Start and End treatments are reported depending on the page reached. Other buttons open mail
 * drafts or web pages, and the return buttons reset the page index, mark the demo completed and
 * load the main menu.
 */
using TalreLin.AccountServices.Localization;
using TalreLin.Analytics;
using TalreLin.School.Core.Configs;
using TalreLin.School.Products;
using TalreLin.Treatments;
using TalreLin.Zenject.SceneContextHierarchy;
using Ralvania.Profiles;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Demo
{
	public class ScDemo : MonoBehaviour
	{
		[Inject] private IProfileManager profileManager;
		[Inject] protected ConfigBypasser configBypasser;
		[Inject] protected TreatmentsManager m_TreatmentsManager;
		[Inject] private DemoManager demoManager;
		[Inject] private DemoManager.Settings demoSettings;
		[Inject] private TalreLin.AccountServices.TeacherAccess.TeacherWeb.Settings webSettings;

		public DemoManager DemoManager => demoManager;

		[Inject] private ISceneContextLoader sceneContextLoader;
		/// <summary>
		/// Static, so the page survives when this object is destroyed by a scene load; the next
		/// ScDemo instance resumes from it in Start.
		/// </summary>
		private static int CurrentPage = 0; //Keep the last page in memory for the navigation (0 = fisrt page)

		/// <summary>
		/// Start writes entries 0 and 1 when their settings are off and entry 5 when the website
		/// panel is on, so the array must be large enough for whichever indexes get written.
		/// </summary>
		[SerializeField] private RectTransform[] LText = null;

		[SerializeField]
		private RectTransform FirstTextWithoutGamesAndNoomBook;

		[SerializeField]
		private RectTransform SecondTextWithoutAsses;

		[SerializeField]
		private RectTransform PanelFinalWithWebSiteLinks;
		

		[SerializeField] private Button ButtonPrevious = null;
		[SerializeField] private Button ButtonNext = null;


		[SerializeField] private Button ButtonReturn = null;
		[SerializeField] private Button ButtonMegaSandbox = null;
		[SerializeField] private Button ButtonSandbox = null;
		[SerializeField] private Button ButtonQuiz = null;


		[SerializeField] private Button ButtonReturn2 = null;
		[SerializeField] private Button ButtonMeetUs = null;
		[SerializeField] private Button ButtonFriends = null;
		[SerializeField] private Button ButtonWebSite = null;

		[SerializeField] private Button ButtonTeacherGuide = null; 
		[SerializeField] private Button ButtonFriends2 = null;
		[SerializeField] private Button ButtonReturn3 = null;

		AliasMgr alias = null;

		void Start()
		{
            alias = new AliasMgr();

            // The SceneAlias asset must sit under a Resources folder; Load returns null otherwise
            // and the next line throws.
            var languageFile = Resources.Load<TextAsset>("SceneAlias");
            alias.Register(languageFile.text);

			// Swaps happen before the first ShowPage, so the substituted panels are the ones
			// toggled.
			if (demoSettings.showGamesAndNoomBook == false)
			{
				LText[0] = FirstTextWithoutGamesAndNoomBook;
			}

			if (demoSettings.showAssesInMethod == false)
			{
				LText[1] = SecondTextWithoutAsses;
			}

			if (demoSettings.showPanelFinalWithWebSiteLinks == true)
			{
				LText[5] = PanelFinalWithWebSiteLinks;
			}

			ShowPage(CurrentPage);

			ButtonPrevious.onClick.AddListener(PreviousPage);
			ButtonNext.onClick.AddListener(NextPage);

			ButtonReturn.onClick.AddListener(ReturnToMenu);
			ButtonMegaSandbox.onClick.AddListener(StartMegaSandbox);
			ButtonSandbox.onClick.AddListener(StartSandbox);
			ButtonQuiz.onClick.AddListener(StartQuiz);
	
			ButtonMeetUs.onClick.AddListener(StartMeetUs);
			ButtonFriends.onClick.AddListener(StartFriends);
			ButtonReturn2.onClick.AddListener(FinishDemo);

			ButtonWebSite.onClick.AddListener(StartWebsite);

			ButtonTeacherGuide.onClick.AddListener(TeacherGuide);
			ButtonFriends2.onClick.AddListener(StartFriends);
			ButtonReturn3.onClick.AddListener(FinishDemo);

			// The Start treatment is reported only when the walkthrough opens on its first page.
			if (CurrentPage == 0)
			{
				m_TreatmentsManager.ReportTreatment($"DBSchool.Demo{AppInfoUtility.GetVersionMajor()}.Start");
			}

			// Reaching the last page reports the End treatment that HasCompletedDemoQuery checks.
			if(CurrentPage == LText.Length - 1)
			{
				m_TreatmentsManager.ReportTreatment($"DBSchool.Demo{AppInfoUtility.GetVersionMajor()}.End");
			}
		}

		void Update()
		{
			// Leaves for the hub scene without resetting CurrentPage, so a later visit reopens the
			// same page.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				sceneContextLoader.LoadSceneAsync("ScHubProgression", LoadSceneMode.Single, LoadSceneRelationship.Sibling);
			}
		}

		public void NextPage()
		{
			// Clamped: on the last page the index stays put and ShowPage only refreshes.
			if (CurrentPage < LText.Length - 1)
			{
				CurrentPage++;
			}

			ShowPage(CurrentPage);
		}

		public void PreviousPage()
		{
			if (CurrentPage > 0)
			{
				CurrentPage--;
			}

			ShowPage(CurrentPage);
		}

		/// <summary>
		/// Activates only the entry at index which. The Next button shows while CurrentPage is 0 or
		/// 1, and the Previous button is always hidden.
		/// </summary>
		void ShowPage(int which)
		{
			for (int i = 0; i < LText.Length; i++)
			{
				LText[i].gameObject.SetActive(i == which);
			}

			ButtonNext.gameObject.SetActive(CurrentPage < 2);
			ButtonPrevious.gameObject.SetActive(false);
		}

		/// <summary>
		/// Resets the shared page so the next demo starts at the beginning. It also marks the demo
		/// completed, which raises OnDemoModeChanged with false, before MainMenu loads.
		/// </summary>
		private void ReturnToMenu()
		{
			CurrentPage = 0;
			DemoManager.UserHasCompletedDemo = true;

			sceneContextLoader.LoadSceneAsync("MainMenu", LoadSceneMode.Single, LoadSceneRelationship.None);
		}

		private void FinishDemo()
		{
			ReturnToMenu();
		}

		void RestartDemo()
		{
			CurrentPage = 0;
			ShowPage(CurrentPage);
		}

		/// <summary>
		/// The config file is set before the scene loads. The page index is then advanced so the
		/// next ScDemo instance opens later in the walkthrough; this button skips three pages, e.g.
		/// 0 becomes 3, while the other two skip one.
		/// </summary>
		public void StartMegaSandbox()
		{
            configBypasser.SetConfigFile("Demo/Gym_Mega_Sandbox_Demo");
            sceneContextLoader.LoadSceneAsync("ScMegaSandBox", LoadSceneMode.Single, LoadSceneRelationship.Sibling);
			CurrentPage += 3;
		}

		public void StartSandbox()
		{
            configBypasser.SetConfigFile("Demo/Gym_Sign_Sandbox_Demo");
            sceneContextLoader.LoadSceneAsync("ScSignSbx", LoadSceneMode.Single, LoadSceneRelationship.Sibling);
			CurrentPage++;
		}

		public void StartQuiz()
		{
            configBypasser.SetConfigFile("Demo/Gym_GreaterThan_Quiz_Demo");
            sceneContextLoader.LoadSceneAsync("ScGreaterThan", LoadSceneMode.Single, LoadSceneRelationship.Sibling);
			CurrentPage++;
		}

		public void StartMeetUs()
		{
			m_TreatmentsManager.ReportTreatment($"DBSchool.Demo{AppInfoUtility.GetVersionMajor()}.ButtonGetInfo");
			OpenMail(LegacyLocalizationManager.Get("Gym.Demo.MailingButton.ContactUsAdress"));
		}

		/// <summary>
		/// Reports the button treatment, then opens a mail draft with no recipient and the
		/// localized share subject and body.
		/// </summary>
		public void StartFriends()
		{
			m_TreatmentsManager.ReportTreatment($"DBSchool.Demo{AppInfoUtility.GetVersionMajor()}.ButtonFriends");

			string subject = LegacyLocalizationManager.Get("Gym.Demo.MailingButton.ShareFriendsTitle");
			string body = LegacyLocalizationManager.Get("Gym.Demo.MailingButton.ShareFriendsText");

			OpenMail("", subject, body);
		}

		public void StartWebsite()
		{
			Application.OpenURL(webSettings.Home);
		}

		public void TeacherGuide()
		{
			Application.OpenURL(webSettings.TeacherGuide);
		}

		/// <summary>
		/// Builds mailto:&lt;to&gt;?subject=...&amp;body=... with only subject and body escaped;
		/// e.g. an empty recipient with subject "Hi there" and an empty body gives
		/// "mailto:?subject=Hi%20there&amp;body=".
		/// </summary>
		void OpenMail(string to = "", string subject = "", string body = "")
		{
			var escapedSubject = EscapeStringForMail(subject);
			var escapedBody = EscapeStringForMail(body);

			var url = new StringBuilder()
				.Append("mailto:").Append(to)
				.Append("?subject=").Append(escapedSubject)
				.Append("&body=").Append(escapedBody)
				.ToString()
				;

			Application.OpenURL(url);
		}

		string EscapeStringForMail(string value)
		{
			var escapedByUnity = WWW.EscapeURL(value);
			var escapedBySpaces = escapedByUnity.Replace("+", "%20");
			return escapedBySpaces;
		}

	}
}
