/*
 * Runs a guided demo of the number sandbox as a state machine driven from Update, and only when
 * the DemoManager reports demo mode. After the intro, each step starts from the Waiting state
 * while its goal is unmet: create a number from the tube, create one above one, slice, then eat.
 * The step shows its panel and hand animation, and it returns to Waiting once sandbox callbacks
 * update the counters it tests. Waiting lasts at least six seconds and ends sooner the longer it
 * runs, provided the player stops clicking. Each finished step raises the top-left quiz button's
 * fill. When no step starts after more than ten seconds in Waiting, the button becomes
 * interactable and pulses.
 */
using TalreLin.AccountServices.Localization;
using TalreLin.School.Core.Configs;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Menus.ControlPanel.View;
using TalreLin.School.Core.Tools.Nums.Scripts;
using TalreLin.School.Demo;
using TalreLin.Treatments;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.Mega_Sandbox {
    public class MegaSandboxDemo : MonoBehaviour {
        [Inject]
        protected ConfigBypasser configBypasser;
        [Inject]
        protected TreatmentsManager m_TreatmentsManager;
        [Inject]
        DemoManager demoManager;

        [Inject]
        Zenject.SceneContextHierarchy.ISceneContextLoader sceneManager;
        [Inject]
        ControlPanelManager controlPanelManager;
        

        [SerializeField]
        ToolbarView toolbarView;
        
        [SerializeField]
        MegaSbx TheMainScene;

        [SerializeField]
        DemoHandAnimator m_HandAnimator;

        [SerializeField]
        GameObject PanelIntro;

        [SerializeField]
        GameObject PanelClickOnTube;

        [SerializeField]
        GameObject PanelClickSeveralTimes;

        [SerializeField]
        GameObject PanelSlice;

        [SerializeField]
        GameObject PanelEat;

        [SerializeField]
        GameObject PanelFinal;

        [SerializeField]
        GameObject PanelInfo;
        [SerializeField]
        TextMesh PanelInfoText;

        [SerializeField]
        GameObject PanelClickOnTube_LeftArrow;

        [SerializeField]
        GameObject PanelClickOnTube_RightArrow;

        [SerializeField]
        GameObject ButtonGoToQuiz;

        [SerializeField]
        BT_EndDemo ButtonTopLeftGoToQuiz;

        [SerializeField]
        GameObject ButtonTopLeftToHide;

        /// <summary>
        /// GoToQuiz has no update branch, so once it is entered the sequence stops advancing.
        /// </summary>
        enum State {
            Intro,
            Waiting,
            ClickOnTube,
            ClickSeveralTimes,
            Slice,
            Eat,
            GoToQuiz,
            None
        }
        State m_State;
        /// <summary>
        /// Time the current state was entered; every timeout below is measured from it.
        /// </summary>
        float m_StateTime ;
        /// <summary>
        /// Time of the latest Fire1 press, which TestStateWait uses to keep Waiting going while the
        /// player is active.
        /// </summary>
        float m_LastClickTime;

        /// <summary>
        /// Sum of the rounded values of every created valuable, not a count; m_NbNoomCreated holds
        /// the count.
        /// </summary>
        int m_NbCreated;
        int m_LastNoomCreated;
        int m_NbNoomCreated;
        /// <summary>
        /// Bounds and grace period used by TestStateWait to decide when Waiting ends.
        /// </summary>
        float m_WaitingLengthMin = 6.0f;
        float m_WaitingLengthAfterClick = 3.5f;
        float m_WaitingLengthMax  = 14.0f;
        bool m_HasCreatedAValueOverOne;
        bool m_PannelGoToQuizOpened;
        int m_NbTimes_HasSliced;
        int m_NbTimes_HasEat;
        

        // Start is called before the first frame update
        void Start() {
            // Demo mode is read once here; outside demo mode Start sets up nothing and Update
            // returns at once.
            m_IsModeDemo = demoManager.IsDemoMode;

            HidePanels();
            ButtonTopLeftGoToQuiz.gameObject.SetActive(false);

            if (m_IsModeDemo)
            {
                ButtonTopLeftToHide.SetActive(false);
                ButtonTopLeftGoToQuiz.gameObject.SetActive(true);
                // m_SecondPass is static, so it persists across reloads of this scene within one
                // run. Outside the editor, the first demo visit leaves the quiz button disabled,
                // and later visits enable it from the start.
                ButtonTopLeftGoToQuiz.SetInteractable(m_SecondPass || Application.isEditor);
                ButtonTopLeftGoToQuiz.SetFillRatio(0.0f);
                ButtonTopLeftGoToQuiz.GetComponent<Button>().onClick.AddListener(OpenPanelGoToQuiz);
                m_SecondPass = true;

                StartStateIntro();
                m_NbCreated = 0;
                // These callbacks feed the counters that the state transitions test.
                TheMainScene.AddPipeListenerToNums(CountValuables);
                // A NumsSlicer must exist in the scene for this listener to be added.
                FindObjectOfType<NumsSlicer>().m_EvtSlice.AddListener(ANoomHasBeenSliced);

                m_TreatmentsManager.ReportTreatment($"DBSchool.Demo{TalreLin.Analytics.AppInfoUtility.GetVersionMajor()}.StartNoomSandbox");

                StartCoroutine(ForceInputStyle());
            }
        }
        System.Collections.IEnumerator ForceInputStyle()
        {
            // Resumes after all Start and Update calls of this frame, so the pipe input style is
            // applied after other components have run their own setup.
            yield return new WaitForEndOfFrame();
            controlPanelManager.GetComponent<ControlPanelInputController>().SetInputToolStyle(ControlPanelInputPipeController.Style.Pipe);

        }
        // Update is called once per frame
        void Update() {
            if(m_IsModeDemo == false) {
                return;
            }
            // Click time is recorded in every state, not only while Waiting.
            if (Input.GetButtonDown("Fire1")) {
                m_LastClickTime = Time.time;
            }
            // The toolbar is forced hidden each frame in demo mode, even if something reactivates
            // it.
            if( toolbarView.gameObject.activeInHierarchy) {
                toolbarView.gameObject.SetActive(false);
            }

            // While Waiting and not yet timed out, nothing else runs this frame.
            if (TestStateWait()) return;

            // Transitions are tried in tutorial order and the first that starts wins, so GoToQuiz
            // is reached only when none of the earlier steps starts.
            if(m_State == State.Waiting) {
                if (StartStateClickOnTube()) return;
                if (StartStateClickSeveralTimes()) return;
                if(StartStateSlice()) return;
                if(StartStateEat()) return;

                if (StartStateGoToQuiz()) return;
            }
            
            // These are separate ifs, not else-ifs, so a state entered by one update branch is
            // handled by a later branch in the same frame.
            if (m_State == State.Intro) {
                UpdateStateIntro();
            }
            if (m_State == State.ClickOnTube) {
                UpdateStateClickOnTube();
            }

            if (m_State == State.ClickSeveralTimes) {
                UpdateStateClickSeveralTimes();
            }

            if (m_State == State.Slice) {
                UpdateStateSlice();
            }
            if (m_State == State.Eat) {
                UpdateStateEat();
            }

        }

        void StartStateWaiting() {
            HidePanels();
            m_State = State.Waiting;
            m_StateTime = Time.time;
        }

        /// <summary>
        /// Returns true to keep waiting. Before six seconds it always waits. After that it waits
        /// until the last click is older than a grace period that shrinks linearly from 3.5 s at
        /// six seconds to 0 at fourteen. At ten seconds the grace is 3.5*(1-4/8) = 1.75 s; past
        /// fourteen seconds it turns negative, so the wait ends.
        /// </summary>
        bool TestStateWait() {
            if( m_State != State.Waiting) {
                return false;
            }

            float TimeWait = Time.time - m_StateTime ;

            if( TimeWait > m_WaitingLengthMin) {
                float WaitingLength = m_WaitingLengthAfterClick * (1.0f-(TimeWait - m_WaitingLengthMin) / (m_WaitingLengthMax-m_WaitingLengthMin));
                if (Time.time > m_LastClickTime + WaitingLength) {
                    return false;
                }
            }
            return true;
        }

        void ShowPanelInfo( string text) {
            PanelInfo.SetActive(true);
            PanelInfoText.text = text;

            // Alpha is forced to 1 so the text is fully opaque whatever alpha it held before.
            Color col = PanelInfoText.color;
            col.a = 1f;
            PanelInfoText.color = col;
        }

        void StartStateIntro() {
            m_State = State.Intro;
            PanelIntro.SetActive(true);
            m_StateTime = Time.time;
        }

        void UpdateStateIntro() {
           // The 0.5 s guard ignores clicks made right after the intro opens. If a number already
           // exists, the tube step is skipped and Waiting begins.
           if( Input.GetButtonDown("Fire1") && Time.time > m_StateTime + 0.5f) {
                PanelIntro.SetActive(false);
                if (!StartStateClickOnTube()) {
                    StartStateWaiting();
                }
            }
        }
        /// <summary>
        /// Taken whenever m_NbCreated is 0, including on later returns to Waiting.
        /// </summary>
        bool StartStateClickOnTube() {
            if ( m_NbCreated == 0 ) {
                m_State = State.ClickOnTube;
                PanelClickOnTube.SetActive(true);
                PlaceArrowOnTube();
                ShowArrows();
                m_StateTime = Time.time;
                return true;
            }
            return false;   
        }

        void UpdateStateClickOnTube() {
            // CountValuables raises m_NbCreated, which ends this step.
            if( m_NbCreated > 0) {
                EndStateClickOnTube();
                ButtonTopLeftGoToQuiz.SetFillRatio(0.2f);
            }
        }

        /// <summary>
        /// Builds a sentence from localized pieces using the rounded value of the last valuable;
        /// value 3, for example, reads the Gym.Demo.Noom3 key. The move hint is added only after
        /// the very first creation. ShowPanelInfo must come after StartStateWaiting, whose
        /// HidePanels call would otherwise hide the info panel.
        /// </summary>
        void EndStateClickOnTube() {
            HidePanels();
            StartStateWaiting();

            string text = LegacyLocalizationManager.Get("Gym.Demo.MegaSandbox.ThisIs_Start");
            text += " " + LegacyLocalizationManager.Get("Gym.Demo.Noom" + m_LastNoomCreated.ToString());
            text += LegacyLocalizationManager.Get("Gym.Demo.MegaSandbox.ThisIs_End");
            if( m_NbNoomCreated == 1) {
                text += "\n";
                text += LegacyLocalizationManager.Get("Gym.Demo.MegaSandbox.MoveIt");
            }

            ShowPanelInfo(text);
        }
        
        /// <summary>
        /// Taken while no created valuable had a value above 1.0. It is also the fallback for slice
        /// and eat when the sandbox lacks suitable numbers.
        /// </summary>
        bool StartStateClickSeveralTimes() {
            if (m_HasCreatedAValueOverOne == false) {
                HidePanels();
                m_State = State.ClickSeveralTimes;
                PanelClickSeveralTimes.SetActive(true);
                PlaceArrowOnTube();
                ShowArrows();
                m_StateTime = Time.time;
                return true;
            }
            return false;
        }

        void UpdateStateClickSeveralTimes() {
            if (m_HasCreatedAValueOverOne == true) {
                // Reuses EndStateClickOnTube to announce the latest valuable and return to
                // Waiting.
                EndStateClickOnTube();
                ButtonTopLeftGoToQuiz.SetFillRatio(0.4f);
            }
        }

        bool StartStateSlice() {
            // The slice step is started only until the first slice has been counted.
            if( m_NbTimes_HasSliced > 0) return false;
            HidePanels();

            Nums BiggestNumAboveOne = FindBiggestNumAboveOne();
            // When no root number rounds above 1, the over-one flag is cleared so the player is
            // first asked to build a bigger number.
            if (BiggestNumAboveOne == null) {
                m_HasCreatedAValueOverOne = false;
                return StartStateClickSeveralTimes();
            }

            m_State = State.Slice;
            m_StateTime = Time.time;
            PanelSlice.SetActive(true);
            m_HandAnimator.StartActionSlice(BiggestNumAboveOne);
            return true;
        }

        void UpdateStateSlice() {
            if( m_NbTimes_HasSliced > 0) {
                HidePanels();
                StartStateWaiting();
                ButtonTopLeftGoToQuiz.SetFillRatio(0.6f);
            } else {
                // Every 2.5 s without a slice, StartStateSlice runs again: it re-picks the biggest
                // number and replays the hand. If no qualifying number is left, it falls back to
                // ClickSeveralTimes.
                if (Time.time > m_StateTime + 2.5f) {
                    StartStateSlice();
                }
            }
        }

        bool StartStateEat() {
            if (m_NbTimes_HasEat > 0) return false;

            HidePanels();

            Nums BiggestNumAboveOne = FindBiggestNumAboveOne();

            Nums Num1 = null, Num2 = null;
            FindTwoBiggestNums( ref Num1, ref Num2);

            // With fewer than two root numbers this falls back to ClickSeveralTimes, which starts
            // only when no over-one value is recorded. Otherwise this returns false and Update
            // tries GoToQuiz next.
            if( Num1 == null || Num2 == null) {
                return StartStateClickSeveralTimes();
            }

            m_State = State.Eat;
            m_StateTime = Time.time;
            PanelEat.SetActive(true);
            m_HandAnimator.StartActionEat(Num1, Num2);
            return true;
        }
        void UpdateStateEat() {
            if (m_NbTimes_HasEat > 0) {
                HidePanels();
                StartStateWaiting();
                ButtonTopLeftGoToQuiz.SetFillRatio(0.8f);
            } else {
                // Retries every 2.5 s, re-picking the two largest numbers.
                if (Time.time > m_StateTime + 2.5f) {
                    StartStateEat();
                }
            }
        }
        bool StartStateGoToQuiz() {
            // m_StateTime is the start of Waiting, so this needs more than ten seconds in Waiting.
            // The flag makes it happen only once.
            if (m_PannelGoToQuizOpened == false && Time.time > m_StateTime + 10.0f) {
                ButtonTopLeftGoToQuiz.SetInteractable(true);
                ButtonTopLeftGoToQuiz.SetPulse(true);
                ButtonTopLeftGoToQuiz.SetFillRatio(1.0f);
                m_State = State.GoToQuiz;
                m_StateTime = Time.time;
                m_PannelGoToQuizOpened = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only root objects count; Nums nested under another transform are skipped.
        /// </summary>
        System.Collections.Generic.List< Nums> FindLNums() {
            Nums[] LNums = FindObjectsOfType< Nums>();
            var LNumsOut = new System.Collections.Generic.List<Nums>(LNums.Length);
            for (int i = 0; i < LNums.Length; i++) {
                if(LNums[i].transform.parent == null) {
                    LNumsOut.Add(LNums[i]);
                }
            }
            return LNumsOut;
        }

        /// <summary>
        /// Compares rounded values against a threshold that starts at 1, so only numbers rounding
        /// to 2 or more qualify, and ties keep the first found. For 1, 3 and 2.6 the rounded values
        /// are 1, 3 and 3, so the first 3 wins. Returns null when no number qualifies.
        /// </summary>
        Nums FindBiggestNumAboveOne() {
            System.Collections.Generic.List<Nums> LNums = FindLNums();
            Nums BiggestNum = null;
            int Value = 1;

            for (int i = 0; i < LNums.Count; i++) {
                if( Mathf.RoundToInt(LNums[i].Value) > Value) {
                    Value = Mathf.RoundToInt(LNums[i].Value);
                    BiggestNum = LNums[i];
                }
            }
            return BiggestNum;
        }
        /// <summary>
        /// Single pass over raw, unrounded values: it seeds the pair from the first two, then each
        /// larger value shifts the pair. For 2, 5, 4, 7 the seed is 5 and 2, then 4 replaces 2,
        /// then 7 pushes 5 down, giving 7 and 5. Both outputs stay null with fewer than two root
        /// numbers.
        /// </summary>
        void FindTwoBiggestNums( ref Nums _Num1, ref Nums _Num2) {
            _Num1 = _Num2 = null;
            System.Collections.Generic.List<Nums> LNums = FindLNums();
            if (LNums.Count < 2) {
                return;
            }

            if (LNums[0].Value > LNums[1].Value) {
                _Num1 = LNums[0];
                _Num2 = LNums[1];
            } else {
                _Num1 = LNums[1];
                _Num2 = LNums[0];
            }

            for (int i = 2; i < LNums.Count; i++) {
                if ( LNums[i].Value > _Num2.Value) {
                    if ( LNums[i].Value > _Num1.Value) {
                        _Num2 = _Num1;
                        _Num1 = LNums[i];
                    } else {
                        _Num2 = LNums[i];
                    }
                }
            }
        }
        public void StartLab() {
            // The config file is set before the scene load is requested.
            configBypasser.SetConfigFile("Demo/Gym_Sign_Sandbox_Demo");
            sceneManager.LoadSceneAsync("ScSignSbx", UnityEngine.SceneManagement.LoadSceneMode.Single, global::Zenject.LoadSceneRelationship.Sibling);
        }

        public void OpenPanelGoToQuiz() {
            HidePanels();
            PanelFinal.SetActive(true);
            ButtonTopLeftGoToQuiz.SetPulse(false);
        }

        public void ButtonContinue() {
            HidePanels();
            ButtonTopLeftGoToQuiz.gameObject.SetActive(true);
        }

        /// <summary>
        /// Also hooks the eaten event on the sliced result, so eating it counts toward the eat
        /// step.
        /// </summary>
        void ANoomHasBeenSliced( Nums _TheNoom) {
            ++m_NbTimes_HasSliced;
            AddHasEatenListener(_TheNoom);
        }
        void ANoomHasEaten( Nums _TheNoom) {
            ++m_NbTimes_HasEat;
        }

        Core.Valuables.Scripts.ValuableBase m_Patch_LastValuableCreated;
        static bool m_SecondPass = false;
        bool m_IsModeDemo;
        /// <summary>
        /// Ignores the same valuable reported twice in a row; a different valuable in between lets
        /// it count again.
        /// </summary>
        void CountValuables( Core.Valuables.Scripts.ValuableBase _vlb) {
            if( _vlb == m_Patch_LastValuableCreated) {
                return;
            }
            m_Patch_LastValuableCreated =  _vlb;

            AValuableHasBeenCreated(_vlb);
            AddHasEatenListener(_vlb);
        }

        void AValuableHasBeenCreated( Core.Valuables.Scripts.ValuableBase _vlb) {
            // Creating 1 then 3 gives m_NbCreated 4, m_LastNoomCreated 3 and m_NbNoomCreated 2.
            // The over-one flag uses the raw value, not the rounded one.
            m_NbCreated += Mathf.RoundToInt(_vlb.Value);
            m_LastNoomCreated = Mathf.RoundToInt(_vlb.Value);
            ++m_NbNoomCreated;

            if (_vlb.Value > 1.0f) {
                m_HasCreatedAValueOverOne = true;
            }
        }

        void AddHasEatenListener(Core.Valuables.Scripts.ValuableBase _vlb) {
            // The valuable must carry a NumsEater on itself or on a child.
            NumsEater Eater = _vlb.GetComponent<NumsEater>();
            if (Eater == null) {
                Eater = _vlb.GetComponentInChildren<NumsEater>();
            }
            Eater.m_EvtHasEaten.AddListener(ANoomHasEaten);
        }

        void HidePanels() {
            PanelIntro.SetActive(false);
            PanelClickOnTube.SetActive(false);
            PanelClickSeveralTimes.SetActive(false);
            PanelSlice.SetActive(false);
            PanelEat.SetActive(false);
            PanelFinal.SetActive(false);
            PanelInfo.SetActive(false);
            PanelClickOnTube_LeftArrow.SetActive(false);
            PanelClickOnTube_RightArrow.SetActive(false);
            // The slice guide line is hidden along with the panels.
            m_HandAnimator.HideDotedLine();
        }
        void PlaceArrowOnTube() {
            Vector3 PipePos = Vector3.zero;
            PipePos = TheMainScene.GetPipeNumPosition();
            // The arrow sits 1 unit right of and 4 units below the pipe number position.
            PanelClickOnTube_LeftArrow.transform.position  = PipePos + new Vector3(1f, -4f, 0f); ;
        }
        void ShowArrows() {
            // Only the left arrow is shown; the right arrow stays hidden after HidePanels.
            PanelClickOnTube_LeftArrow.SetActive(true);
        }

    }
}
