/*
 * Wraps the greater-than quiz in a demo mode, which is active only when the demo manager reports
 * it. In that mode, Start shows an intro panel and reports an analytics treatment. Update then
 * runs a small state machine that goes from Intro to WaitingEnd to Final to Final2. A Fire1 press
 * closes the intro, the quiz end is polled from the serialized PPXGameGLE, and the final panel
 * appears 4.5 seconds after the quiz finishes. Outside demo mode, Update does nothing.
 * RestartQuiz, called by the replay button, sets the demo config file and reloads the quiz scene.
 */
using UnityEngine;
using Zenject;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.School.Core.Configs;
using TalreLin.Treatments;
using TalreLin.School.Demo;
using TalreLin.Zenject.SceneContextHierarchy;

namespace TalreLin.School.Activities.GreaterThan_Quiz.Scripts
{
    public class GreaterThanDemo : MonoBehaviour
    {
        [Inject] protected ConfigBypasser configBypasser;
        [Inject] protected TreatmentsManager m_TreatmentsManager;
        [Inject] private DemoManager demoManager;
        [Inject] private ISceneContextLoader sceneManager;

        [SerializeField] private PPXGameGLE m_TheGame;
        [SerializeField] private GameObject PanelIntro;
        [SerializeField] GameObject PanelFinal;
        [SerializeField] GameObject PanelFinal2;
        [SerializeField] GameObject ButtonTopLeftGoToQuiz;
        [SerializeField] GameObject ButtonTopLeftToHide;

        private enum State
        {
            Intro = 0,
            WaitingEnd,
            Final,
            Final2,
            None

        };

        State m_State;

        float m_StateTime;
        /// <summary>
        /// Static, so it keeps its value across scene reloads: it is false on the first demo load
        /// in a run and true on each later one, which is when the go-to-quiz button is shown.
        /// </summary>
        static bool m_SecondPass;

        private bool m_IsModeDemo;

        private ActivityQuizConfigNavigationView confNav;
        private void Start()
        {
            confNav = FindObjectOfType<ActivityQuizConfigNavigationView>();
            m_IsModeDemo = demoManager.IsDemoMode;
            HidePanels();

            ButtonTopLeftGoToQuiz.SetActive(false);
            if(m_IsModeDemo)
            {
                FindObjectOfType<PPXGameGLE>().QuizEndAnimationEnabled = false;
                ButtonTopLeftToHide.SetActive(false);
                ButtonTopLeftGoToQuiz.SetActive(m_SecondPass);
                m_SecondPass = true;
                m_State = State.Intro;
                PanelIntro.SetActive(true);
                m_StateTime = Time.time;
                m_TreatmentsManager.ReportTreatment(string.Format("DBSchool.Demo{0}.StartInequalityQuiz", TalreLin.Analytics.AppInfoUtility.GetVersionMajor()));
            }
        }

        void Update()
        {
            if (!m_IsModeDemo)
                return;
            // In demo mode the quiz config navigation view is switched off on every frame it is
            // found active, not just once.
            if (confNav && confNav.gameObject.activeInHierarchy)
            {
                confNav.gameObject.SetActive(false);
            }
            
            if (m_State == State.Intro)
            {
                // Presses in the first half second after the intro is shown are ignored.
                if (Input.GetButtonDown("Fire1") && Time.time > m_StateTime + 0.5f)
                {
                    m_State = State.WaitingEnd;
                    PanelIntro.SetActive(false);
                    m_StateTime = Time.time;
                }
            }
            else if (m_State == State.WaitingEnd)
            {
                if (m_TheGame.HasFinishedQuiz())
                {
                    m_State = State.Final;
                    m_StateTime = Time.time;

                }
            }
            else if (m_State == State.Final)
            {
                // Final only times the delay, and Final2 is the last state: no branch leaves it.
                if (Time.time > m_StateTime + 4.5f)
                {
                    m_State = State.Final2;
                    PanelFinal.SetActive(true);
                    m_StateTime = Time.time;
                }
            }
        }

        private void HidePanels()
        {
            PanelIntro.SetActive(false);
            PanelFinal.SetActive(false);
            PanelFinal2.SetActive(false);
        }

        public void RestartQuiz()
        {
            configBypasser.SetConfigFile("Demo/Gym_GreaterThan_Quiz_Demo");
            sceneManager.LoadSceneAsync("ScGreaterThan");
        }
    }
}
