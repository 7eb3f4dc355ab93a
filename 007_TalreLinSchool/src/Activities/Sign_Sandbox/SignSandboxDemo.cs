/*
 * Runs a guided tutorial in demo mode only, as a per-frame state machine. Each step shows a hint
 * panel and ends either after a timeout or when a listener flag set through TheMainScene becomes
 * true. Between steps the machine sits in Waiting. When that wait ends, Update tries the remaining
 * steps in a fixed order, and the first step whose condition still holds starts. The top-left
 * button's fill ratio rises as the steps advance. The last step turns the button into a pulsing
 * entry to the final panel, and StartQuiz loads the quiz scene.
 */
using TalreLin.Analytics;
using TalreLin.School.Core.Configs;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Menus.ControlPanel.View;
using TalreLin.School.Core.Tools.Nums.Scripts;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Demo;
using TalreLin.Treatments;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace TalreLin.School.Activities.Sign_Sandbox
{    
    public class SignSandboxDemo : MonoBehaviour
    {
        [Inject]
        protected ConfigBypasser configBypasser = null;

        [Inject]
        protected TreatmentsManager m_TreatmentsManager;

        [Inject]
        DemoManager demoManager;
        [Inject]
        ISceneContextLoader sceneManager;
        [Inject]
        ControlPanelManager controlPanelManager;

        [SerializeField]
        ToolbarView toolbarView;

        [SerializeField]
        SandBoxGLE TheMainScene;

        [SerializeField]
        GameObject PanelIntro;
        [SerializeField]
        GameObject PanelClickOnTube;
        [SerializeField]
        GameObject PanelClickBothTubes;
        [SerializeField]
        GameObject PanelClickSeveralTimes;
        [SerializeField]
        GameObject PanelLookSign;
        [SerializeField]
        GameObject PanelExplain1;
        [SerializeField]
        GameObject PanelExplain2;
        [SerializeField]
        GameObject PanelExplain3;
        [SerializeField]
        GameObject PanelUseWheel;
        [SerializeField]
        GameObject PanelShowEquation;
        [SerializeField]
        GameObject PanelFinal;

        [SerializeField]
        GameObject PanelClickOnTube_LeftArrow;
        [SerializeField]
        GameObject PanelClickOnTube_RightArrow;

        [SerializeField]
        GameObject LeftWheel;
        [SerializeField]
        GameObject RightWheel;
        [SerializeField]
        GameObject LeftWhiteWheel;
        [SerializeField]
        GameObject RightWhiteWheel;

        [SerializeField]
        GameObject ButtonGoToQuiz;
        [SerializeField]
        BT_EndDemo ButtonTopLeftGoToQuiz;
        [SerializeField]
        GameObject ButtonTopLeftToHide;


        /// <summary>
        /// m_StateTime is the time the current state began. The waiting lengths are in seconds and
        /// are used by TestStateWait.
        /// </summary>
        State m_State;
        float m_StateTime;
        float m_LastClickTime;
        private float m_WaitingLengthBase = 6f;
        private float m_WaitingLengthMin = 6f;
        private float m_WaitingLengthAfterClick = 3.5f;
        private float m_WaitingLengthMax = 14f;

        /// <summary>
        /// These hold the sum of the rounded Value of each created valuable, not a count. A
        /// valuable of value 3 adds 3, and one of 0.4 adds nothing.
        /// </summary>
        public int m_NbCreatedLeft;
        public int m_NbCreatedRight;
        public bool m_HasCreatedAValueOverOne;
        public bool m_HasCreatedANotNoomValue;
        public bool m_HasClickedOnWheel;
        public bool m_HasClickedOnCentralbutton;
        public bool m_PannelGoToQuizOpened;
        bool m_HasShownLookSign;
        bool m_Explain1Done;
        bool m_Explain2Done;
        bool m_Explain3Done;

        /// <summary>
        /// Static, so it keeps its value across scene loads within the same run. The first demo
        /// start leaves the quiz button non-interactable outside the editor, and later starts make
        /// it interactable.
        /// </summary>
        static bool m_SecondPass;
        bool m_IsModeDemo;


        enum State
        {
            Intro,
            Waiting,
            ClickOnTube,
            ClickBothTubes,
            ClickSeveralTimes,
            LookSign,
            Explain1,
            Explain2,
            Explain3,
            UseWheel,
            ShowEquation,
            GoToQuiz,
            None,
        }


        void Start()
        {
            // Outside demo mode every panel is hidden and Update returns at once, so the script
            // does nothing.
            m_IsModeDemo = demoManager.IsDemoMode;
            HidePanels();
            ButtonTopLeftGoToQuiz.gameObject.SetActive(false);
            if (m_IsModeDemo)
            {
                ButtonTopLeftToHide.SetActive(false);
                ButtonTopLeftGoToQuiz.gameObject.SetActive(true);
                ButtonTopLeftGoToQuiz.SetInteractable(m_SecondPass || Application.isEditor);
                ButtonTopLeftGoToQuiz.SetFillRatio(0f);
                ButtonTopLeftGoToQuiz.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { OpenPanelGoToQuiz(); });
                m_SecondPass = true;
                m_WaitingLengthMin = m_WaitingLengthBase;
                StartStateIntro();
                m_NbCreatedLeft = 0;
                // These listeners are the only thing that sets the creation counters and the click
                // flags that the steps test.
                TheMainScene.AddPipeListener(CountValuablesLeft, CountValuablesRight);
                TheMainScene.AddSwitchListener(DetectClickedOnSwitch);
                TheMainScene.AddTextPresentationHasChangedListener(DetectClickedOnCentralButton);
                m_TreatmentsManager.ReportTreatment($"DBSchool.Demo{AppInfoUtility.GetVersionMajor()}.StartInequalitySandbox");
                StartCoroutine(ForceInputStyle());
            }
        }

        /// <summary>
        /// Waits until the end of the first frame before setting the input tool style, so the
        /// setting is applied after this frame's Start and Update calls.
        /// </summary>
        System.Collections.IEnumerator ForceInputStyle()
        {
            yield return new WaitForEndOfFrame();
            controlPanelManager.GetComponent<ControlPanelInputController>().SetInputToolStyle(ControlPanelInputPipeController.Style.Pipe);
        }

        void Update()
        {
            if (!m_IsModeDemo)
                return;
            // The time of the last click is recorded every frame. TestStateWait uses it to extend
            // a wait while the user is still active.
            if (Input.GetButtonDown("Fire1"))
                m_LastClickTime = Time.time;
            // The toolbar is hidden again on every frame while the demo runs.
            if (toolbarView.gameObject.activeInHierarchy)
                toolbarView.gameObject.SetActive(false);

            if (TestStateWait())
                return;

            // The order of these checks sets the order of the steps. For example, if both tubes
            // already have values, ClickOnTube and ClickBothTubes return false and Explain1
            // starts. A step that has already been shown or satisfied is skipped.
            if (m_State == State.Waiting)
            {
                if (StartStateClickOnTube())
                    return;
                if (StartStateClickBothTubes())
                    return;
                if (StartStateExplain1())
                    return;
                if (StartStateExplain2())
                    return;
                if (StartStateExplain3())
                    return;
                if (StartStateUseWheel())
                    return;
                if (StartStateShowEquation())
                    return;
                if (StartStateGoToQuiz())
                    return;
            }

            // No branch handles GoToQuiz, so after StartStateGoToQuiz the machine stops advancing.
            if (m_State == State.Intro)
                UpdateStateIntro();

            if (m_State == State.ClickOnTube)
                UpdateStateClickOnTube();

            if (m_State == State.ClickBothTubes)
                UpdateStateClickBothTubes();

            if (m_State == State.Explain1 || m_State == State.Explain2 || m_State == State.Explain3)
                UpdateStateExplain();

            if (m_State == State.UseWheel)
                UpdateStateUseWheel();

            if (m_State == State.ShowEquation)
                UpdateStateShowEquation();

        }


        void StartStateWaiting()
        {
            HidePanels();
            m_State = State.Waiting;
            m_StateTime = Time.time;
        }


        /// <summary>
        /// Returns true while the wait must go on. After m_WaitingLengthMin, the wait ends unless
        /// there was a click within a window that shrinks over time. With 6, 14 and 3.5 as the
        /// settings, at 10 s the window is 3.5×(1−4/8) = 1.75 s, and at 14 s it reaches zero.
        /// </summary>
        bool TestStateWait()
        {
            if (m_State != State.Waiting)
                return false;

            float waitTime = Time.time - m_StateTime;
            if (waitTime > m_WaitingLengthMin)
            {
                float timeAfterClick = m_WaitingLengthAfterClick * (1f - (waitTime - m_WaitingLengthMin) / (m_WaitingLengthMax - m_WaitingLengthMin));
                if (Time.time > m_LastClickTime + timeAfterClick)
                    return false;
            }
            return true;
        }

        void StartStateIntro()
        {
            m_State = State.Intro;
            PanelIntro.SetActive(true);
            m_StateTime = Time.time;
        }

        void UpdateStateIntro()
        {
            // The 0.5 s guard ignores clicks that arrive right after the intro opens.
            if (Input.GetButtonDown("Fire1") && Time.time > m_StateTime + 0.5f)
            {
                PanelIntro.SetActive(false);
                if (!StartStateClickOnTube())
                    StartStateWaiting();
            }
        }


        bool StartStateClickOnTube()
        {
            // Starts only while nothing of non-zero rounded value has been created on either tube.
            if (m_NbCreatedLeft + m_NbCreatedRight == 0)
            {
                m_State = State.ClickOnTube;
                PanelClickOnTube.SetActive(true);

                PlaceArrowOnTube();
                ShowArrows();

                m_StateTime = Time.time;
                ButtonTopLeftGoToQuiz.SetFillRatio(0.2f);

                return true;
            }
            return false;
        }

        void UpdateStateClickOnTube()
        {
            if (m_NbCreatedLeft + m_NbCreatedRight > 0)
            {
                HidePanels();
                StartStateWaiting();
            }
        }

        bool StartStateClickSeveralTimes()
        {
            if (!m_HasCreatedAValueOverOne)
            {
                m_State = State.ClickSeveralTimes;
                PanelClickSeveralTimes.SetActive(true);

                PlaceArrowOnTube();
                ShowArrows();

                m_StateTime = Time.time;
                ButtonTopLeftGoToQuiz.SetFillRatio(0.4f);
                return true;
            }
            return false;
        }

        void UpdateStateClickSeveralTimes()
        {
            if (m_HasCreatedAValueOverOne)
            {
                HidePanels();
                StartStateWaiting();
            }
        }

        bool StartStateClickBothTubes()
        {
            // Arrows show only on the tubes that are still empty. For example, if only the left
            // tube has values, only the right arrow is shown.
            if (m_NbCreatedLeft == 0 || m_NbCreatedRight == 0)
            {
                m_State = State.ClickBothTubes;
                PanelClickBothTubes.SetActive(true);

                PlaceArrowOnTube();
                PanelClickOnTube_LeftArrow.SetActive(m_NbCreatedLeft == 0);
                PanelClickOnTube_RightArrow.SetActive(m_NbCreatedRight == 0);

                m_StateTime = Time.time;
                ButtonTopLeftGoToQuiz.SetFillRatio(0.6f);

                return true;
            }
            return false;
        }

        void UpdateStateClickBothTubes()
        {
            if (m_NbCreatedLeft > 0 && m_NbCreatedRight > 0)
            {
                HidePanels();
                StartStateWaiting();
            }
        }


        /// <summary>
        /// Each explain and look-sign step sets its done flag as it starts, so it can be shown at
        /// most once.
        /// </summary>
        bool StartStateLookSign()
        {
            if (!m_HasShownLookSign)
            {
                m_State = State.LookSign;
                m_HasShownLookSign = true;
                PanelLookSign.SetActive(true);
                m_StateTime = Time.time;
                return true;
            }
            return false;
        }

        void UpdateStateLookSign()
        {
            if (Time.time > m_StateTime + 5f)
            {
                HidePanels();
                StartStateWaiting();
            }
        }

        bool StartStateExplain1()
        {
            if (!m_Explain1Done)
            {
                m_State = State.Explain1;
                m_Explain1Done = true;
                PanelExplain1.SetActive(true);
                m_StateTime = Time.time;
                return true;
            }
            return false;
        }

        bool StartStateExplain2()
        {
            if (!m_Explain2Done)
            {
                m_State = State.Explain2;
                m_Explain2Done = true;
                PanelExplain2.SetActive(true);
                m_StateTime = Time.time;
                return true;
            }
            return false;
        }

        bool StartStateExplain3()
        {
            if (!m_Explain3Done)
            {
                m_State = State.Explain3;
                m_Explain3Done = true;
                PanelExplain3.SetActive(true);
                m_StateTime = Time.time;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ends any explain step after 5 s. The next wait uses a minimum of 1 s after Explain1 and
        /// Explain2, and goes back to m_WaitingLengthBase after Explain3.
        /// </summary>
        void UpdateStateExplain()
        {
            if (Time.time > m_StateTime + 5f)
            {
                HidePanels();
                StartStateWaiting();
                ButtonTopLeftGoToQuiz.SetFillRatio(0.7f);

                if (m_Explain3Done)
                    m_WaitingLengthMin = m_WaitingLengthBase;
                else
                    m_WaitingLengthMin = 1f;
            }
        }


        bool StartStateUseWheel()
        {
            // While the wheels are not visible on the left pipe, this step is skipped, so
            // ShowEquation or GoToQuiz can start before it.
            if (!TheMainScene.WheelsAreVisibleOnLeftPipe())
                return false;

            if (!m_HasClickedOnWheel)
            {
                m_State = State.UseWheel;
                PanelUseWheel.SetActive(true);

                PlaceArrowOnWheel();
                ShowArrows();

                m_StateTime = Time.time;
                ButtonTopLeftGoToQuiz.SetFillRatio(0.8f);

                // The white wheels are placed on the coloured wheels, offset 0.1 on z, before they
                // are made to blink.
                LeftWhiteWheel.transform.position = LeftWheel.transform.position + new Vector3(0f, 0f, 0.1f);
                RightWhiteWheel.transform.position = RightWheel.transform.position + new Vector3(0f, 0f, 0.1f);

                LeftWhiteWheel.SetActive(true);
                RightWhiteWheel.SetActive(true);

                return true;
            }
            return false;
        }

        void UpdateStateUseWheel()
        {
            // Changes state every 0.2 s. For example, at t = 1.2 the value rounds to 6, which is
            // even, so the wheels are shown; at t = 1.0 it rounds to 5, so they are hidden.
            bool blink = (Mathf.RoundToInt(Time.time * 5f) % 2) == 0;
            LeftWhiteWheel.SetActive(blink);
            RightWhiteWheel.SetActive(blink);

            if (m_HasClickedOnWheel)
            {
                HidePanels();
                StartStateWaiting();
                LeftWhiteWheel.SetActive(false);
                RightWhiteWheel.SetActive(false);
            }
        }

        bool StartStateShowEquation()
        {
            if (!m_HasClickedOnCentralbutton)
            {
                m_State = State.ShowEquation;
                PanelShowEquation.SetActive(true);
                m_StateTime = Time.time;
                ButtonTopLeftGoToQuiz.SetFillRatio(0.9f);
                return true;
            }
            return false;
        }

        void UpdateStateShowEquation()
        {
            if (m_HasClickedOnCentralbutton)
            {
                HidePanels();
                StartStateWaiting();
            }
        }

        bool StartStateGoToQuiz()
        {
            // m_StateTime is the start of the current wait, so this requires more than 10 s in
            // Waiting. Until then it returns false and is checked again on later frames.
            if (!m_PannelGoToQuizOpened && Time.time > m_StateTime + 10f)
            {
                m_State = State.GoToQuiz;
                ButtonTopLeftGoToQuiz.SetInteractable(true);
                ButtonTopLeftGoToQuiz.SetPulse(true);
                ButtonTopLeftGoToQuiz.SetFillRatio(1);

                m_StateTime = Time.time;

                m_PannelGoToQuizOpened = true;
                return true;
            }
            return false;
        }

        public void StartQuiz()
        {
            // The config file must be set before the scene load so that the quiz scene reads it.
            configBypasser.SetConfigFile("Demo/Gym_GreaterThan_Quiz_Demo");
            sceneManager.LoadSceneAsync("ScGreaterThan", LoadSceneMode.Single, global::Zenject.LoadSceneRelationship.Sibling);
        }

        /// <summary>
        /// Called by the top-left button listener added in Start. It shows the final panel and
        /// stops the button pulsing, but leaves m_State unchanged.
        /// </summary>
        public void OpenPanelGoToQuiz()
        {
            HidePanels();
            PanelFinal.SetActive(true);
            ButtonTopLeftGoToQuiz.SetPulse(false);
        }

        /// <summary>
        /// Hides every panel, including the final one, without changing m_State.
        /// </summary>
        public void ButtonContinue()
        {
            HidePanels();
        }

        void CountValuablesLeft(ValuableBase _vlb)
        {
            m_NbCreatedLeft += Mathf.RoundToInt(_vlb.Value);
            AValuableHasBeenCreated(_vlb);
        }

        void CountValuablesRight(ValuableBase _vlb)
        {
            m_NbCreatedRight += Mathf.RoundToInt(_vlb.Value);
            AValuableHasBeenCreated(_vlb);
        }

        /// <summary>
        /// A value over 1 meets the several-clicks condition. A valuable with no Nums component
        /// sets the not-Noom flag.
        /// </summary>
        void AValuableHasBeenCreated(ValuableBase _vlb)
        {
            if (_vlb.Value > 1f)
                m_HasCreatedAValueOverOne = true;

            if (_vlb.GetComponent<Nums>() == null)
                m_HasCreatedANotNoomValue = true;
        }

        void DetectClickedOnSwitch()
        {
            m_HasClickedOnWheel = true;
        }

        void DetectClickedOnCentralButton()
        {
            m_HasClickedOnCentralbutton = true;
        }

        /// <summary>
        /// Does not touch the white wheels or the top-left button; UpdateStateUseWheel turns the
        /// wheels off itself.
        /// </summary>
        void HidePanels()
        {
            PanelIntro.SetActive(false);
            PanelClickOnTube.SetActive(false);
            PanelClickBothTubes.SetActive(false);
            PanelClickSeveralTimes.SetActive(false);
            PanelLookSign.SetActive(false);
            PanelExplain1.SetActive(false);
            PanelExplain2.SetActive(false);
            PanelExplain3.SetActive(false);
            PanelUseWheel.SetActive(false);
            PanelShowEquation.SetActive(false);
            PanelFinal.SetActive(false);
            PanelClickOnTube_LeftArrow.SetActive(false);
            PanelClickOnTube_RightArrow.SetActive(false);
        }

        void PlaceArrowOnTube()
        {
            Vector3 posL = Vector3.zero;
            Vector3 posR = Vector3.zero;
            TheMainScene.GetPipesPosition(ref posL, ref posR);

            // The arrows are placed by fixed world-space offsets from the pipe positions that
            // TheMainScene reports.
            PanelClickOnTube_LeftArrow.transform.position = posL + new Vector3(1f, -4f, 0f);
            PanelClickOnTube_RightArrow.transform.position = posR + new Vector3(-1.5f, -4f, 0f);
        }

        void PlaceArrowOnWheel()
        {
            Vector3 posL = Vector3.zero;
            Vector3 posR = Vector3.zero;
            TheMainScene.GetPipesPosition(ref posL, ref posR);

            // The same two tube arrow objects are reused and moved next to the wheels.
            PanelClickOnTube_LeftArrow.transform.position = posL + new Vector3(3.5f, -3.16f, 0f);
            PanelClickOnTube_RightArrow.transform.position = posR + new Vector3(-4f, -3f, 0f);
        }

        void ShowArrows()
        {
            PanelClickOnTube_LeftArrow.SetActive(true);
            PanelClickOnTube_RightArrow.SetActive(true);
        }

    }


}
