using System.Collections.Generic;
using TalreLin.School.Activities._Quarantine.Template;
using TalreLin.School.Activities.GreaterThan_Quiz.Scripts;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Player
{
    /// <summary>The scenes of activities B: the GreaterThan quiz, the GroupingMachine quiz and sandbox, and CountingJump.</summary>
    public static partial class Scenes
    {
        private static void RegisterActivitiesB()
        {
            SceneTable.Register("ScGreaterThan", GreaterThan);
        }

        /// <summary>A quiz's frame, as the quiz prefabs hold it: the star bar (bound with the home button for the quiz view),
        /// the config navigation (Canvas/ConfigNavigation, teachers only), the home button and the end popup's canvas.</summary>
        private static void QuizFrame(GameObject context, Transform canvas, ActivityController quiz, string activityName, string config)
        {
            var starBar = new GameObject("StarBar").AddComponent<ActivityQuizStarBarView>();
            var marks = new List<GameObject>();
            for (int i = 1; i <= 3; i++) marks.Add(Sprite("Mark" + i, starBar.transform));
            Set(starBar, "m_MarkSpot", marks);
            HomeButton(canvas);
            var loader = canvas.Find("ButtonHome").GetComponent<SceneContextMonoLoader>();
            context.AddComponent<ZenjectBinding>().Components = new Component[] { starBar, loader };
            var appGameBase = new GameObject("AppGameBase").AddComponent<AppGameBase>();
            appGameBase.m_ConfNav = new GameObject("ConfigNavigation", typeof(RectTransform)).AddComponent<ActivityQuizConfigNavigationView>();
            appGameBase.m_ConfNav.transform.SetParent(canvas);
            Set(quiz, "activityName", activityName);
            Set(quiz, "activityType", ActivityType.Quiz);
            Set(quiz, "m_DefaultConfig", Resources.Load<TextAsset>("Configs/" + config));
            Set(quiz, "m_StarBar", starBar);
            Set(quiz, "m_AppGB", appGameBase);
            Set(quiz, "canvasQuizPopup", canvas.GetComponent<Canvas>());
        }

        /// <summary>The GreaterThan quiz (PacPix): the two numbers (Canvas/Game/Left, Canvas/Game/Right), the PacPix showing the
        /// chosen sign (Canvas/Game/PacPix) and the sign buttons (Canvas/Game/ButtonLess, ButtonEqual, ButtonGreater), run by
        /// the game switcher; and the demo's flow: its intro, final panels (replay and return to the demo) and top-left button.</summary>
        private static void GreaterThan(Scene scene)
        {
            var context = new GameObject("SceneContext");
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            Transform canvas = Canvas();
            var gle = new GameObject("PPXGameGLE").AddComponent<PPXGameGLE>();
            QuizFrame(context, canvas, gle, "Gym_GreaterThan_Quiz", "GreaterThan_Quiz");

            var board = new GameObject("Game", typeof(RectTransform));
            board.transform.SetParent(canvas);
            Set(gle, "m_Board", board);
            Set(gle, "m_LeftNumber", Label("Left", board.transform));
            Set(gle, "m_RightNumber", Label("Right", board.transform));
            var pacPix = new GameObject("PacPix").AddComponent<Image>().gameObject.AddComponent<PacPixMgr>();
            pacPix.transform.SetParent(board.transform);
            Set(pacPix, "m_Sign", Label("Sign", pacPix.transform));
            Set(gle, "m_PacPix", pacPix);
            foreach (var (name, sign) in new[] { ("ButtonLess", -1), ("ButtonEqual", 0), ("ButtonGreater", 1) })
                Button(name, board.transform).onClick.AddListener(() => gle.Answer(sign));

            var game = new GameObject("GreaterThanGame").AddComponent<GreaterThanGame>();
            game.m_PPXMgr = pacPix;
            game.m_LGame.Add(gle);

            var demo = new GameObject("GreaterThanDemo").AddComponent<GreaterThanDemo>();
            Set(demo, "m_TheGame", gle);
            Set(demo, "PanelIntro", Panel("PanelIntro", canvas).gameObject);
            Transform final = Panel("PanelFinal", canvas);
            Set(demo, "PanelFinal", final.gameObject);
            Set(Button("ButtonReplay", final).gameObject.AddComponent<BT_ReplayQuiz>(), "m_Demo", demo);
            Button("ButtonReturn", final).gameObject.AddComponent<BT_ReturnToPresentation>();
            Set(demo, "PanelFinal2", Panel("PanelFinal2", canvas).gameObject);
            Button goToQuiz = Button("ButtonTopLeftGoToQuiz", canvas);
            Set(goToQuiz.gameObject.AddComponent<BT_ReplayQuiz>(), "m_Demo", demo);
            Set(demo, "ButtonTopLeftGoToQuiz", goToQuiz.gameObject);
            Set(demo, "ButtonTopLeftToHide", canvas.Find("ButtonHome").gameObject);
        }
    }
}
