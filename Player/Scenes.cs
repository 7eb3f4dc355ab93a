/*
 * Builds in code the contents of each scene the game loads, and of the ProjectContext object.
 * Register fills AccountServices first, then installs a ProjectContext prefab builder that reads
 * it, then registers one callback per scene name with SceneTable; each callback creates that
 * scene's root GameObjects, components and, in most scenes, a SceneContext. The callbacks share
 * small builders (Camera, Canvas, Button, Label, Panel, Prefabs and others), each of which creates
 * one object and parents it. Set writes serialized fields by name through reflection and returns
 * its target, so field writes chain on one line. Templates are built under inactive holders and
 * handed to components as prefabs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TalreLin.Accessibility;
using TalreLin.AccountServices.ExplorationMode;
using TalreLin.AccountServices.Installers;
using TalreLin.AccountServices.Login.Views;
using TalreLin.AccountServices.MainMenu;
using TalreLin.AccountServices.Profiles;
using TalreLin.AccountServices.Profiles.Synchronization.Triggers;
using TalreLin.MemoryInfoTool;
using TalreLin.NumericalInput;
using TalreLin.NumericalInput.Inputs;
using TalreLin.School.Activities.Catego_Sandbox;
using TalreLin.School.Activities.NoomTetris_MiniGame;
using TalreLin.School.Activities.NoomTetris_MiniGame.Script;
using TalreLin.School.App.Installers;
using TalreLin.School.Core.Achievements.Adapter;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.School.Core.Menus.ErrorFeedback;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using TalreLin.School.Core.Views.Tools;
using TalreLin.School.Core.Tools.BitmapDrawing.Scripts;
using TalreLin.School.Core.Tools.Capsule;
using TalreLin.School.Core.Tools.DisplaceableTools.Scripts;
using TalreLin.School.Core.Tools.DrawBoard;
using TalreLin.School.Core.Tools.PersoShape;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.ContextualActions;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression;
using TalreLin.School.Utilities.QuickTimeButton;
using TalreLin.School.Demo;
using TalreLin.School.Glocalization;
using TalreLin.School.Hub;
using TalreLin.School.Hub.Customizable;
using TalreLin.School.Hub.Navigation;
using TalreLin.School.Hub.ScreenCreation;
using TalreLin.School.LoginAccess;
using TalreLin.School.LoginAccess.TalreLin.AccountServices.Installers;
using TalreLin.School.Products;
using TalreLin.School.Products.Menu;
using TalreLin.School.Profiles;
using TalreLin.School.Activities.SliceNumbers_Quiz.SliceSystem;
using TalreLin.School.Stickers.Views;
using TalreLin.School.Stickers.Views.Desktop;
using TalreLin.School.Stickers.Views.Movable;
using TalreLin.School.Stickers.Views.Sticker;
using TalreLin.School.Stickers.Views.StickerPack;
using TalreLin.TextToSpeech;
using TalreLin.Transitions;
using TalreLin.Treatments;
using TalreLin.Views.Spinners;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VALROVIA.Achievements;
using VALROVIA.Glocalization;
using Zenject;

namespace Player
{
    /// <summary>
    /// The scene table: what each scene the game loads holds (its root GameObjects with their components, its SceneContext
    /// installers and contract names), since the engine's scene files are not in the repo. It binds nothing itself.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Name of the first scene. Its registered callback holds only a bare SceneContext and the
        /// LoginAccessSceneLoader object.
        /// </summary>
        public const string Boot = "Boot";

        /// <summary>The dev launcher: the product, the sign-in mode and the launch options, then the sign-in mode's start scene.</summary>
        public const string ProductMenu = "ScProductMenu";

        /// <summary>The sticker zone; the code names no scene for it.</summary>
        public const string StickerZone = "ScStickerZone";

        /// <summary>The treatments service the ProjectContext's TreatmentsInstaller points at (its serialized root URL).</summary>
        public static string TreatmentsRootUrl = "http://127.0.0.1:3002/treatments";

        /// <summary>The cloud storage the profiles' saves are synchronized with (the AppServicesInstaller's serialized root URL).</summary>
        public static string CloudStorageRootUrl = "http://127.0.0.1:3003/storage";

        /// <summary>The content server the book locations are fetched from (the fetcher's fixed content root is routed to it).</summary>
        public static string ContentRootUrl = "http://127.0.0.1:3004/";

        /// <summary>The account services of the sign-in mode the app runs (the ProjectContext's scriptable installer).</summary>
        public static AccountServicesScriptableInstaller AccountServices;

        /// <summary>
        /// Fills AccountServices, installs the ProjectContext prefab builder, and maps each scene
        /// name to the callback that builds it. SceneTable.Register takes the scene name and an
        /// action that receives the loaded Scene. No scene is built here; each callback runs only
        /// when its scene is handed to it.
        /// </summary>
        public static void Register()
        {
            // Assigned before the builder below is installed, because that lambda puts
            // AccountServices into the ProjectContext's installer list. ProductMenuScene also
            // offers this same instance as its only sign-in mode.
            AccountServices = TeacherStudentAccountServices();
            // The lambda receives the ProjectContext's GameObject and expects a ProjectContext
            // component to be on it already, since GetComponent's result is used without a check.
            // Everything added here lives on that object or under its transform.
            ProjectContext.PrefabBuilder = go =>
            {
                // The list is replaced, not appended to, so AccountServices becomes the only
                // scriptable installer of the project context.
                go.GetComponent<ProjectContext>().ScriptableObjectInstallers = new List<ScriptableObjectInstaller> { AccountServices };
                go.AddComponent<SceneContextLoaderInstaller>();
                // The CanvasGroup and the SpinnerView share one child object, named Spinner, which
                // the next line moves under the ProjectContext.
                var spinner = new GameObject("Spinner").AddComponent<CanvasGroup>().gameObject.AddComponent<SpinnerView>();
                spinner.transform.SetParent(go.transform);
                // The spinner starts hidden. AppServicesInstaller gets a reference to it on the
                // next line.
                Set(spinner, "invisibleOnStart", true);
                // Set returns the installer it was given, so the outer Set writes spinnerView on
                // the same AppServicesInstaller whose cloudStorageRootUrl the inner Set filled.
                Set(Set(go.AddComponent<AppServicesInstaller>(), "cloudStorageRootUrl", CloudStorageRootUrl), "spinnerView", spinner);
                // The installer is fetched again with GetComponent because the chain on the line
                // above did not keep the AddComponent result. AchievementLook builds its hidden
                // prefabs under the ProjectContext's transform.
                Set(go.GetComponent<AppServicesInstaller>(), "achievementAdapterSettings", AchievementLook(go.transform));
                // Adds the accessibility manager as a child object and its installer on the
                // ProjectContext itself.
                Accessibility(go);
                go.AddComponent<MemoryMonitorMonoInstaller>();
                // Gives the installer its root URL from the static field, so that field must be
                // set before the builder runs.
                Set(go.AddComponent<TreatmentsInstaller>(), "treatmentsRootUrl", TreatmentsRootUrl);
                go.AddComponent<DemoController>();
                go.AddComponent<ProductSettingsLocalizer>();
                // QuizResult builds the popup prefab under an inactive holder below the
                // ProjectContext. Only the prefab field of the new Settings object is filled; the
                // rest keep their defaults.
                Set(go.AddComponent<ActivityQuizViewInstaller>(), "settings", new ActivityQuizViewController.Settings { activityQuizResultPrefab = QuizResult(go.transform) });
            };
            SceneTable.Register(Boot, scene =>
            {
                // A SceneContext with no contract or parent names, so nothing here reaches the
                // Profile context.
                SceneContext();
                new GameObject("LoginAccessSceneLoader").AddComponent<LoginAccessSceneLoader>();
            });
            // Also the startScene that TeacherStudentAccountServices gives the account services
            // installer, so the two strings must match.
            SceneTable.Register("ScLoginAccess", scene =>
            {
                SceneContext();
                Camera();
                Transform canvas = Canvas();
                LanguagePicker(canvas);
                SignIn(canvas);
                // ProductViewer is built hidden (invisibleOnStart true), and initializeOnStart is
                // then set on the same returned viewer.
                Set(ProductViewer(canvas, true), "initializeOnStart", true);
                AccessibleSignIn(canvas);
            });
            SceneTable.Register("MainMenu", MainMenu);
            SceneTable.Register(ProductMenu, ProductMenuScene);
            // The context declares the contract name Profile. The hub, demo, sticker zone,
            // NoomTetris and Catego scenes list Profile as a parent contract name, which is how
            // their SceneContexts find this one.
            SceneTable.Register("ProfileContext", scene =>
            {
                var context = new GameObject("SceneContext").AddComponent<SceneContext>();
                context.ContractNames = new List<string> { "Profile" };
                // ResourceBundles supplies the resource bundle installer of the product context.
                Set(context.gameObject.AddComponent<ProductContextMonoInstaller>(), "resourceBundleInstaller", ResourceBundles());
                context.gameObject.AddComponent<ProfileContextMonoInstaller>();
                context.gameObject.AddComponent<TextToSpeechInstaller>();
                // DemoButton makes its own overlay Canvas without going through Canvas(), so no
                // EventSystem or camera is created in this scene.
                DemoButton();
            });
            // Same scene name that HomeButton loads, so activity home buttons return here.
            SceneTable.Register("ScHubProgression", Hub);
            SceneTable.Register("DemoProfileContext", DemoProfileContext);
            SceneTable.Register("ScDemo", Demo);
            SceneTable.Register("ScNoomTetris", NoomTetris);
            SceneTable.Register("ScCategoSbx", CategoSandbox);
            SceneTable.Register(StickerZone, StickerZoneScene);
            SceneTable.Register("ScToolSushi", ToolSushi);
            SceneTable.Register("ScToolDrawing", ToolDrawing);
            SceneTable.Register("ScToolDrawBoard", ToolDrawBoard);
            SceneTable.Register("ScToolResizableBox", ToolResizableBox);
            SceneTable.Register("ScToolPlaceValue", PlaceValueTool);
            SceneTable.Register("ScToolPlaceValueDecimal", PlaceValueToolDecimal);
            SceneTable.Register("ScToolSpawn", ToolSpawn);
            SceneTable.Register("ScToolPlaceValueBoxes", ToolPlaceValueBoxes);
            SceneTable.Register("ScToolNoomFence", ToolNoomFence);
            SceneTable.Register("ScToolSnapBeam", ToolSnapBeam);
            SceneTable.Register("ScToolLens", ToolLens);
            SceneTable.Register("ScToolShapeCharacters", ToolShapeCharacters);
            SceneTable.Register("ScToolTeacherHand", ToolTeacherHand);
            RegisterExpressionViewer();
            RegisterNumberLine();
            RegisterBasket();
            RegisterActivitiesC();
            RegisterActivitiesE();
            RegisterActivitiesB();
            RegisterActivitiesA();
            RegisterActivitiesF();
            RegisterUtilities();
            RegisterGroupingMachineQuiz();
            RegisterActivitiesD();
            RegisterSlate();
            RegisterGadgets();
        }

        /// <summary>The hub, in the profile's context: its controller, session screens, navigator and activity cards (copies of
        /// the card prefab under an inactive holder, named after their activity: Canvas/Hub/SessionBasic/Basic/Content/NAME).</summary>
        private static void Hub(Scene scene)
        {
            // Only a parent contract name is set, so bindings come from the ProfileContext scene's
            // SceneContext.
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            Transform canvas = Canvas();
            // The holder sits under the canvas and is made inactive, so the header, cards and
            // preset templates built under it never render themselves.
            var prefabs = new GameObject("Prefabs", typeof(RectTransform));
            prefabs.transform.SetParent(canvas);
            prefabs.SetActive(false);
            GameObject header = TitleBar("SessionListHeader", prefabs.transform).gameObject;
            // A UI object drawn earlier is drawn underneath later siblings, so SetAsFirstSibling
            // puts the Shadow behind the header's title.
            Image("Shadow", header.transform).transform.SetAsFirstSibling();

            var hubObject = new GameObject("Hub", typeof(RectTransform));
            hubObject.transform.SetParent(canvas);
            // HubManager, SessionHubManager, NavigationAnimationManager and ActivityViewManager
            // all sit on the one Hub object. The Set calls below link them to each other in both
            // directions.
            var hub = hubObject.AddComponent<HubManager>();
            var sessions = hubObject.AddComponent<SessionHubManager>();
            var navigator = hubObject.AddComponent<NavigationAnimationManager>();
            var activities = hubObject.AddComponent<ActivityViewManager>();
            // The large and small card templates are both built by Card under the inactive holder.
            // Only their object names differ.
            Set(activities, "activityCardPrefab", Card("ActivityCard", prefabs.transform));
            Set(activities, "smallActivityCardPrefab", Card("SmallActivityCard", prefabs.transform));
            // Resources.Load returns null when Hub/ActivityScenes is not in a Resources folder,
            // and null is then what gets stored.
            Set(activities, "activityScenes", Resources.Load<TextAsset>("Hub/ActivityScenes"));

            Transform basic = Panel("SessionBasic", hubObject.transform);
            Transform started = Panel("StartedSessions", hubObject.transform);
            Transform all = Panel("AllSessions", hubObject.transform);
            // The array is sized from the last enum value so that each ScreenType value can index
            // it. Only the three session screens are filled; any other slots stay null.
            var screens = new GameObject[(int)ScreenType.Report + 1];
            screens[(int)ScreenType.SessionBasic] = basic.gameObject;
            screens[(int)ScreenType.StartedSessions] = started.gameObject;
            screens[(int)ScreenType.AllSessions] = all.gameObject;
            Set(navigator, "screens", screens);
            // The intermediate access object sits under the basic session panel. Its Lock child is
            // the navigator's intermediate lock, and it is inactive because Panel deactivates what
            // it makes.
            var access = new GameObject("IntermediateAccess", typeof(RectTransform));
            access.transform.SetParent(basic);
            Set(navigator, "intermediateLock", Panel("Lock", access.transform).gameObject);

            Set(hub, "sessionHubManager", sessions);
            Set(hub, "navigator", navigator);
            Set(hub, "sessionListHeader", header);
            Set(hub, "titleBar", TitleBar("TitleBar", basic));
            // The magnifier is a Panel, so it starts inactive.
            Set(hub, "magnifier", Panel("Magnifier", hubObject.transform).gameObject);
            Set(hub, "starAmount", Label("Stars", hubObject.transform));
            Button stickers = Button("ButtonStickers", hubObject.transform);
            // The inner Set returns the SceneContextMonoLoader with sceneName filled, and its Load
            // method becomes the click handler. A click therefore loads the sticker zone scene.
            stickers.onClick.AddListener(Set(stickers.gameObject.AddComponent<SceneContextMonoLoader>(), "sceneName", StickerZone).Load);

            Set(sessions, "navigator", navigator);
            Set(sessions, "hubManager", hub);
            Set(sessions, "activityManager", activities);
            // HubPreset builds its templates under the same inactive holder as the cards, so Find
            // by name there must meet no duplicates.
            Set(sessions, "settings", HubPreset(prefabs.transform));
            Set(sessions, "intermediateAccess", access);
            Set(sessions, "sessionListTrigger", Trigger("SessionListTrigger", basic));
            Set(sessions, "themeListTrigger", Trigger("ThemeListTrigger", basic));
            // List returns the ScrollRect; its content is a child RectTransform. Both go into the
            // manager. The scroll variable is reused for each of the four lists.
            ScrollRect scroll = List("Basic", basic);
            Set(Set(sessions, "contentBasicScrollRect", scroll), "contentBasic", scroll.content);
            scroll = List("Intermediate", basic);
            Set(Set(sessions, "contentIntermediateScrollRect", scroll), "contentIntermediate", scroll.content);
            Set(sessions, "navigateLeft", Labelled(Button("ButtonLeft", basic)));
            Set(sessions, "navigateRight", Labelled(Button("ButtonRight", basic)));
            var current = new GameObject("CurrentSession").AddComponent<Image>();
            current.transform.SetParent(basic);
            // The field name is used as it stands. The Image gets a child Label through Labelled
            // before being stored.
            Set(sessions, "ShowCurrentSession", Labelled(current));
            scroll = List("List", started);
            Set(Set(sessions, "startedSessionListScrollRect", scroll), "startedSessionListContainer", scroll.content);
            scroll = List("List", all);
            Set(Set(sessions, "themesListScrollRect", scroll), "themesListContainer", scroll.content);
            // Only the all-sessions list content gets a ContentSizeFitter.
            scroll.content.gameObject.AddComponent<ContentSizeFitter>();
        }

        /// <summary>The hub's preset, as its asset holds it: the theme container (Title: its shadow with the icon, its header
        /// with name, toggler and index; Content, the column of its sessions), the theme list's session (background, title,
        /// its cards in a grid), the session list's session and hidden session (a background holding name, stars and number),
        /// the hidden small card and the card separator.</summary>
        private static HubPresset HubPreset(Transform prefabs)
        {
            // The preset is a runtime instance from CreateInstance, not a saved asset, and the
            // prefab fields below point to objects under the inactive holder.
            var preset = ScriptableObject.CreateInstance<HubPresset>();
            Transform theme = Node("ThemeContainer", prefabs, typeof(ContentSizeFitter));
            Transform title = Node("Title", theme, typeof(Image), typeof(EventTrigger));
            // Node returns the new transform, so the Shadow node created inside this call becomes
            // the parent of Icon.
            Node("Icon", Node("Shadow", title, typeof(Image)));
            Transform header = Node("Header", title);
            Node("Name", header, typeof(Text));
            Node("Toggler", header, typeof(Image));
            Node("Index", header, typeof(Text));
            Node("Content", theme, typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
            preset.mainContainerPrefabForSession = theme.gameObject;
            // The theme list's session template carries a GridLayoutGroup, so the cards put under
            // it are laid out in a grid.
            Transform session = Node("Session", prefabs, typeof(Image), typeof(EventTrigger), typeof(GridLayoutGroup), typeof(ContentSizeFitter));
            Node("Background", session, typeof(Image));
            Node("Title", session, typeof(Text));
            preset.sessionWithTitlePrefab = session.gameObject;
            // Both templates get the same Background/Name/Stars/Number shape. Only their names
            // differ, and the loop keeps no reference to either.
            foreach (string name in new[] { "SessionStars", "HiddenSession" })
            {
                Transform background = Node("Background", Node(name, prefabs, typeof(Image), typeof(EventTrigger)), typeof(Image));
                Node("Name", background, typeof(Text));
                Node("Stars", background);
                Node("Number", background, typeof(Text));
            }
            // The two templates are fetched back by name. Transform.Find looks only at direct
            // children of the holder, where both were created.
            preset.sessionStarPrefabForSession = prefabs.Find("SessionStars").gameObject;
            preset.hiddenSession = prefabs.Find("HiddenSession").gameObject;
            preset.smallCardHiddenPrefab = Node("SmallCardHidden", prefabs, typeof(Image)).gameObject;
            preset.cardSeparator = Node("CardSeparator", prefabs).gameObject;
            // The separator's visible part is a child Image named Line.
            Node("Line", preset.cardSeparator.transform, typeof(Image));
            return preset;
        }

        /// <summary>A UI object with these components under the parent.</summary>
        private static Transform Node(string name, Transform parent, params Type[] components)
        {
            // The RectTransform is given to the GameObject constructor, so the node is a UI object
            // before any of the listed components is added.
            Transform node = new GameObject(name, typeof(RectTransform)).transform;
            // AddComponent(Type) is called once per entry. An empty list gives a bare
            // RectTransform node, as for Stars and Icon.
            foreach (Type component in components) node.gameObject.AddComponent(component);
            node.SetParent(parent);
            return node;
        }

        /// <summary>The demo's button (Canvas/ButtonDemo) over the profile's scenes: shown only in demo mode, it opens the demo in
        /// place of the profile's hub.</summary>
        private static void DemoButton()
        {
            // This canvas only gets a GraphicRaycaster, which is added on the next line and whose
            // transform serves as the button's parent.
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            Button button = Button("ButtonDemo", canvas.gameObject.AddComponent<GraphicRaycaster>().transform);
            // DemoModeComponent is placed on the button object; per the summary it keeps the
            // button hidden outside demo mode.
            button.gameObject.AddComponent<DemoModeComponent>();
            // DemoLauncher is given the same button it sits on.
            Set(button.gameObject.AddComponent<DemoLauncher>(), "button", button);
        }

        /// <summary>The demo's context: the product's and the profile's, with the demo's fixed profile.</summary>
        private static void DemoProfileContext(Scene scene)
        {
            // Differs from the ProfileContext scene in three ways: DemoProfileMonoInstaller is
            // added, no resource bundle installer is set on ProductContextMonoInstaller, and no
            // demo button is built.
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.ContractNames = new List<string> { "Profile" };
            context.gameObject.AddComponent<ProductContextMonoInstaller>();
            context.gameObject.AddComponent<ProfileContextMonoInstaller>();
            context.gameObject.AddComponent<DemoProfileMonoInstaller>();
            context.gameObject.AddComponent<TextToSpeechInstaller>();
        }

        /// <summary>The demo's pages (Canvas/Demo/Page0..Page5, the Next button beside them): the activities' start buttons
        /// and Return on Page2, the contact, share, website and Return buttons on Page5, the guide's on the final panel.</summary>
        private static void Demo(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            // ScDemo goes on a UI object that is moved under the canvas returned by Canvas().
            var demo = new GameObject("Demo", typeof(RectTransform)).AddComponent<ScDemo>();
            demo.transform.SetParent(Canvas());
            // Six pages, Page0 to Page5, each an inactive Panel. The cast to RectTransform holds
            // because the Image that Panel adds makes the object a UI object.
            var pages = new RectTransform[6];
            for (int i = 0; i < pages.Length; i++) pages[i] = (RectTransform)Panel("Page" + i, demo.transform);
            // The whole array goes into the field named LText.
            Set(demo, "LText", pages);
            Set(demo, "FirstTextWithoutGamesAndNoomBook", Panel("FirstTextWithoutGames", demo.transform));
            Set(demo, "SecondTextWithoutAsses", Panel("SecondTextWithoutAsses", demo.transform));
            Transform final = Panel("PanelFinalWithWebSiteLinks", demo.transform);
            Set(demo, "PanelFinalWithWebSiteLinks", final);
            Set(demo, "ButtonPrevious", Button("ButtonPrevious", demo.transform));
            Set(demo, "ButtonNext", Button("ButtonNext", demo.transform));
            // Each name is both the button's object name and the ScDemo field it is stored in, so
            // each must match a field on ScDemo or one of its base types. The first set goes on
            // Page2.
            foreach (string name in new[] { "ButtonMegaSandbox", "ButtonSandbox", "ButtonQuiz", "ButtonReturn" })
                Set(demo, name, Button(name, pages[2]));
            // The second set of buttons goes on Page5.
            foreach (string name in new[] { "ButtonMeetUs", "ButtonFriends", "ButtonWebSite", "ButtonReturn2" })
                Set(demo, name, Button(name, pages[5]));
            // The last set goes on the final panel, which is inactive like the pages.
            foreach (string name in new[] { "ButtonTeacherGuide", "ButtonFriends2", "ButtonReturn3" })
                Set(demo, name, Button(name, final));
        }

        /// <summary>
        /// Adds a child Text named Label under the component's object and returns the component
        /// unchanged, so it can be used inline inside Set.
        /// </summary>
        private static T Labelled<T>(T component) where T : Component
        {
            Label("Label", component.transform);
            return component;
        }

        /// <summary>
        /// A UI object carrying TitleBar, whose title field is a child Label named Title.
        /// </summary>
        private static TitleBar TitleBar(string name, Transform parent)
        {
            var bar = new GameObject(name, typeof(RectTransform)).AddComponent<TitleBar>();
            bar.transform.SetParent(parent);
            Set(bar, "title", Label("Title", bar.transform));
            return bar;
        }

        /// <summary>
        /// The Image gives the trigger something for the event system's raycasts to hit.
        /// </summary>
        private static EventTrigger Trigger(string name, Transform parent)
        {
            var trigger = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<EventTrigger>();
            trigger.transform.SetParent(parent);
            return trigger;
        }

        /// <summary>A scroll view and its content.</summary>
        private static ScrollRect List(string name, Transform parent)
        {
            // The content is made a direct child of the ScrollRect. No viewport object is created.
            var scroll = new GameObject(name, typeof(RectTransform)).AddComponent<ScrollRect>();
            scroll.transform.SetParent(parent);
            var content = new GameObject("Content", typeof(RectTransform));
            content.transform.SetParent(scroll.transform);
            scroll.content = (RectTransform)content.transform;
            return scroll;
        }

        /// <summary>A hub card: clickable, its icon, name, description and overlay texts, and three stars.</summary>
        private static GameObject Card(string name, Transform parent)
        {
            // Image, EventTrigger and CardConfigurator share one object. The chain returns the
            // CardConfigurator, which the Set calls below fill.
            var card = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<EventTrigger>().gameObject.AddComponent<CardConfigurator>();
            card.transform.SetParent(parent);
            var icon = new GameObject("Icon").AddComponent<Image>();
            icon.transform.SetParent(card.transform);
            Set(card, "icon", icon);
            Set(card, "nameText", Label("Name", card.transform));
            Set(card, "descriptionText", Label("Description", card.transform));
            Set(card, "overlayText", Label("Overlay", card.transform));
            var stars = new GameObject("Stars", typeof(RectTransform));
            stars.transform.SetParent(card.transform);
            // Three star objects, named Star1, Star2 and Star3 (i + 1), under a Stars node. The
            // array of their GameObjects goes into the card's stars field.
            var star = new GameObject[3];
            for (int i = 0; i < star.Length; i++)
            {
                star[i] = new GameObject("Star" + (i + 1)).AddComponent<Image>().gameObject;
                star[i].transform.SetParent(stars.transform);
            }
            Set(card, "stars", star);
            return card.gameObject;
        }

        /// <summary>The end-of-quiz popup prefab (under an inactive holder): its text, three stars, the continue and replay buttons.</summary>
        private static ActivityQuizResultView QuizResult(Transform parent)
        {
            // The holder is made inactive, so the popup exists only as a template and is never
            // shown itself.
            var prefabs = new GameObject("Prefabs");
            prefabs.transform.SetParent(parent);
            prefabs.SetActive(false);
            var popup = new GameObject("QuizResult").AddComponent<Image>().gameObject.AddComponent<ActivityQuizResultView>();
            popup.transform.SetParent(prefabs.transform);
            Set(popup, "text", Label("Text", popup.transform));
            var stars = new List<GameObject>();
            // The stars are Panels, so each starts inactive. They are named Star1 to Star3 and
            // passed as a List, not an array.
            for (int i = 1; i <= 3; i++) stars.Add(Panel("Star" + i, popup.transform).gameObject);
            Set(popup, "stars", stars);
            Set(popup, "continueButton", Button("ButtonContinue", popup.transform));
            // Set returns the popup after writing replayButton, which gives the method its result.
            return Set(popup, "replayButton", Button("ButtonReplay", popup.transform));
        }

        /// <summary>The NoomTetris activity: its controller, the game and its controls, and the home button back to the hub
        /// (the scene is loaded under the profile's context by the hub; played alone, under the project's).</summary>
        private static void NoomTetris(Scene scene)
        {
            // Resolves through the Profile context, like the hub.
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            Transform canvas = Canvas();
            var activity = new GameObject("NoomTetrisMiniGame").AddComponent<NoomTetrisMiniGame>();
            // The activity name and type are written straight into the NoomTetrisMiniGame fields.
            Set(activity, "activityName", "Gym_NoomTetris_MiniGame");
            Set(activity, "activityType", ActivityType.MiniGame);
            HomeButton(canvas);

            // The game object is not under the canvas. Its block and grid models are
            // SpriteRenderer objects at the scene root.
            var game = new GameObject("NoomTetris").AddComponent<ScNoomTetris>();
            game.m_GridModel = Sprite("GridModel", game.transform);
            // The block model is an empty parent with one Sprite child. The expand model below
            // also carries a TextMesh number and two arrow sprites.
            game.m_ModelBlock = new GameObject("ModelBlock");
            game.m_ModelBlock.transform.SetParent(game.transform);
            Sprite("Sprite", game.m_ModelBlock.transform);
            game.m_ModelExpand = new GameObject("ModelExpand");
            game.m_ModelExpand.transform.SetParent(game.transform);
            Sprite("Sprite", game.m_ModelExpand.transform);
            new GameObject("Number").AddComponent<TextMesh>().transform.SetParent(game.m_ModelExpand.transform);
            Sprite("ArrowLeft", game.m_ModelExpand.transform);
            Sprite("ArrowRight", game.m_ModelExpand.transform);

            game.m_TextCounter = Label("Counter", canvas);
            game.m_TextCounterRecord1 = Label("Record", canvas);
            // The win counter and best-score record are Labels under Panels, so they start inside
            // inactive parents. Counter and Record on the canvas itself stay active.
            game.m_TextCounterWin = Label("Counter", Panel("Win", canvas));
            game.m_TextCounterRecord = Label("Record", Panel("BestScore", canvas));
            game.m_ButtonStart = Button("ButtonStart", canvas);
            // The start button is wired straight to the game's Play method.
            game.m_ButtonStart.onClick.AddListener(game.Play);

            // NTButtons is on the Controls object. Every control below calls one of its methods.
            var buttons = new GameObject("Controls").AddComponent<NTButtons>();
            buttons.transform.SetParent(canvas);
            game.m_ButtonRotate = Button("ButtonRotate", buttons.transform);
            // Rotate is an ordinary click. Left, right and down are held controls built by Pad,
            // with separate press and release handlers.
            game.m_ButtonRotate.onClick.AddListener(buttons.OnPointerRotation_GoDown);
            // Left passes -1 and right passes 1 to the same direction handler. Both stop on
            // release through OnPointerUp_StopAll.
            Pad("ButtonLeft", buttons.transform, () => buttons.OnPointerDown_Direction(-1), buttons.OnPointerUp_StopAll);
            Pad("ButtonRight", buttons.transform, () => buttons.OnPointerDown_Direction(1), buttons.OnPointerUp_StopAll);
            // Down has its own press and release pair instead of the shared stop.
            Pad("ButtonDown", buttons.transform, buttons.OnPointerDown_GoDown, buttons.OnPointerUp_GoDown);
        }

        /// <summary>The sushi tool: a 3 x 4 multiplication array (Sushis/Sushi) in the sushi manager's registry, its expression
        /// on the board (Canvas/Board), and the tap actions: rotate (a timed button, Canvas/Buttons/RotateButton(Clone)) and
        /// slice (a scissors button dragged onto the array, Canvas/Buttons/ScissorsButton(Clone)), the scissors offer the
        /// shorter.</summary>
        private static void ToolSushi(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            // The SushiManager is named by its full namespace path here and below.
            var sushis = new GameObject("Sushis").AddComponent<TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiManager>();
            // The binding lists the manager itself. With AllInterfacesAndSelf, the scene context
            // binds it as its own type and as every interface it implements.
            sushis.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { sushis };
            sushis.gameObject.GetComponent<ZenjectBinding>().BindType = ZenjectBinding.BindTypes.AllInterfacesAndSelf;
            var sushi = new GameObject("Sushi").AddComponent<TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Sushi>();
            sushi.transform.SetParent(sushis.transform);
            sushi.transform.position = new Vector3(-3, -2, 0);
            // Three chained Sets on the same Sushi write multiplier 3, multiplicand 4 and a
            // BoxCollider added to the sushi's own object.
            Set(Set(Set(sushi, "multiplier", 3), "multiplicand", 4), "box", sushi.gameObject.AddComponent<BoxCollider>());
            var expressionable = sushi.gameObject.AddComponent<SushiArrayExpressionable>();
            // The expressionable and the DraggableSushi share the sushi's object. The
            // expressionable gets both the sushi and that draggable.
            Set(Set(expressionable, "sushi", sushi), "dragable", sushi.gameObject.AddComponent<TalreLin.School.Core.Tools.Nums.Sushi.Scripts.DraggableSushi>());
            // Each name is both the object name and the expressionable's field name. Each view is
            // stored with its visible field set to false.
            foreach (string hider in new[] { "multiplicationHiderView", "divisionHiderView" })
            {
                var view = new GameObject(hider).AddComponent<valrovia.ViewSystem.View>();
                view.transform.SetParent(sushi.transform);
                Set(expressionable, hider, Set(view, "visible", false));
            }

            var prefabs = Prefabs();
            var board = new GameObject("Board").AddComponent<SushiArrayBoardView>();
            board.transform.SetParent(canvas);
            // The expression text template is a Label under the inactive holder. The board's own
            // RectTransform is the container the copies go into.
            Set(Set(Set(board, "textPrefab", Label("Expression", prefabs.transform)), "textContainer", board.GetComponent<RectTransform>()), "camera", UnityEngine.Camera.main);
            var controller = new GameObject("Expressions").AddComponent<ExpressionBoardController>();
            Set(controller, "expressionBoardView", board);
            // SushiExpressionManager shares the controller's object and gets the controller as a
            // field.
            Set(controller.gameObject.AddComponent<SushiExpressionManager>(), "expressionBoardController", controller);

            var buttons = new GameObject("Buttons").AddComponent<RectTransform>();
            buttons.SetParent(canvas);
            // The rotate button is a template under the inactive holder. It uses the
            // QuickTimeButton class from the place-value namespace.
            var rotate = Button("RotateButton", prefabs.transform).gameObject.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.View.QuickTimeButton>();
            // The rotate button's timer is 3 and the scissors' is 1, in the same duration field
            // name.
            Set(Set(rotate, "button", rotate.GetComponent<Button>()), "duration", 3f);
            // The scissors are not a Button. An Image carries a QuickTimeButtonDrag, which gets an
            // EventTrigger on the same object.
            var scissors = new GameObject("ScissorsButton").AddComponent<Image>().gameObject.AddComponent<QuickTimeButtonDrag>();
            scissors.transform.SetParent(prefabs.transform);
            Set(Set(scissors, "eventTriggers", scissors.gameObject.AddComponent<EventTrigger>()), "duration", 1f);
            // Both templates get a child Icon image before the rotator and slicer receive them.
            foreach (Transform button in new[] { rotate.transform, scissors.transform })
            {
                new GameObject("Icon").AddComponent<Image>().transform.SetParent(button);
            }
            var actions = new GameObject("SushiActions").AddComponent<SushiContextualActionsManager>();
            var rotator = new GameObject("Rotator").AddComponent<SushiArrayContextualRotator>();
            rotator.transform.SetParent(actions.transform);
            // The rotator and slicer sit under SushiActions and share the one Buttons container on
            // the canvas.
            Set(Set(rotator, "contextualButtonPrefab", rotate), "contextualButtonContainer", buttons);
            var slicer = new GameObject("Slicer").AddComponent<SushiContextualSlicer>();
            slicer.transform.SetParent(actions.transform);
            // The scissor dragging tool is its own root object named Scissors. Only the slicer
            // holds a reference to it.
            var tool = new GameObject("Scissors").AddComponent<TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiScissorDraggingTool>();
            Set(Set(Set(slicer, "contextualButtonPrefab", scissors), "contextualButtonContainer", buttons), "sushiScissorDraggingTool", tool);
        }

        /// <summary>The look and sounds of the activities' achievements: the default font, the celebration effect and sound of
        /// an accomplished task and the feedback of all accomplished (prefabs under an inactive holder).</summary>
        private static AchievementAdapterSettings AchievementLook(Transform parent)
        {
            // The holder sits under the parent passed in, the ProjectContext object, and is made
            // inactive, so the particle effect and feedback player exist only as templates.
            var prefabs = new GameObject("AchievementPrefabs");
            prefabs.transform.SetParent(parent);
            prefabs.SetActive(false);
            var celebration = new GameObject("Accomplished").AddComponent<ParticleSystem>();
            celebration.transform.SetParent(prefabs.transform);
            var allAccomplished = new GameObject("AllAccomplished").AddComponent<FeedbackPlayer>();
            allAccomplished.transform.SetParent(prefabs.transform);
            // The font comes from Resources and is null if Fonts/Default is absent. The audio clip
            // is given as a path string, not a loaded clip.
            return new AchievementAdapterSettings
            {
                defaultFont = Resources.Load<Font>("Fonts/Default"),
                accomplishedPrefab = celebration,
                allAccomplishedPrefab = allAccomplished,
                accomplishedAudioClip = "Sounds/Accomplished",
            };
        }

        /// <summary>The Catego sandbox: the sandbox with its default config, the shape lab's editors, the board (the box the
        /// characters stay in, the union and intersection boxes, spots to drop on), the capsule spawner of square characters
        /// (dragged from Lab/Anchor, it pops a character the sandbox hands the board's box), the home button and the
        /// achievements menu of the sandbox's tasks (loaded by the game's installers from the curriculum entry).</summary>
        private static void CategoSandbox(Scene scene)
        {
            // A bare GameObject for now. AchievementMenu adds the installers and bindings to it
            // and adds the SceneContext component last.
            var context = new GameObject("SceneContext");
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);
            // Gets the context object and the canvas so the achievement installers, menu and
            // viewer all belong to this scene.
            AchievementMenu(context, canvas);

            var sandbox = new GameObject("CategoSbx").AddComponent<CategoSbx>();
            Set(sandbox, "activityName", "Gym_Catego_Sandbox");
            Set(sandbox, "activityType", ActivityType.Sandbox);
            // StoredConfig turns Gym_Catego_Sandbox into the path
            // Year3/LD/Gym_Catego_Sandbox_Default.
            Set(sandbox, "m_DefaultConfig", StoredConfig("Gym_Catego_Sandbox"));
            var lab = new GameObject("Lab").AddComponent<PersoLab>();
            // The lab sits at -6,0,0. Its editor sprites keep the world origin when Sprite parents
            // them, so each has a local position of 6,0,0.
            lab.transform.position = new Vector3(-6, 0, 0);
            lab.m_ShapeEditor = Sprite("ShapeEditor", lab.transform);
            lab.m_FaceEditor = Sprite("FaceEditor", lab.transform);
            lab.m_ColorEditor = Sprite("ColorEditor", lab.transform);
            lab.m_BrasEditor = Sprite("BrasEditor", lab.transform);
            lab.m_JambeEditor = Sprite("JambeEditor", lab.transform);
            lab.m_RubanEditor = Sprite("RubanEditor", lab.transform);
            Set(sandbox, "m_PersoLab", lab);

            var board = new GameObject("Board");
            // BoxBorn is a collider placed at z 5 with size 14 by 9 by 0.
            var born = new GameObject("BoxBorn").AddComponent<BoxCollider>();
            born.transform.SetParent(board.transform);
            born.transform.position = new Vector3(0, 0, 5);
            born.size = new Vector3(14, 9, 0);
            Set(sandbox, "m_BoxBorn", born);
            Set(sandbox, "m_BoxUnion", Sprite("BoxUnion", board.transform));
            Set(sandbox, "m_BoxIntersect", Sprite("BoxIntersect", board.transform));
            // Each tuple gives a spot's name and its x and y. The spots are only named and placed;
            // no field holds them.
            foreach (var (name, x, y) in new[] { ("SpotA", -2f, 2f), ("SpotB", -2f, -2f), ("SpotC", 2f, -2f) })
            {
                var spot = new GameObject(name);
                spot.transform.SetParent(board.transform);
                spot.transform.position = new Vector3(x, y, 0);
            }

            var prefabs = Prefabs();
            var poper = new GameObject("CapsulePoper").AddComponent<CapsulePoper>();
            // The capsule prefab and the square character prefab are both built under the inactive
            // holder.
            poper.m_CapsulePrefab = Capsule(prefabs.transform);
            poper.m_ToCreate = Character("Carre", prefabs.transform);
            poper.m_RA = new GameObject("Anchor").AddComponent<RendererAnchor>();
            // Passing false keeps the anchor's local position at zero, so it sits at the lab's
            // position.
            poper.m_RA.transform.SetParent(lab.transform, false);
            // The current capsule is a second Capsule built directly under the anchor, not a copy
            // of the prefab.
            poper.m_CurrentCap = Capsule(poper.m_RA.transform);
            poper.m_EvtPop = new EventGO();
            // The pop event is a new EventGO whose only listener is the sandbox's BornGO.
            poper.m_EvtPop.AddListener(sandbox.BornGO);
        }

        /// <summary>A capsule: dragged by its collider, it pops the character it holds where it is let go.</summary>
        private static Capsule Capsule(Transform parent)
        {
            // The parent is set with false, so the capsule sits at its parent's origin.
            var capsule = new GameObject("Capsule").AddComponent<Capsule>();
            capsule.transform.SetParent(parent, false);
            capsule.gameObject.AddComponent<BoxCollider>();
            // The Dragable and the BoxCollider share the capsule's object. The Dragable is stored
            // as the capsule's m_Tch.
            Set(capsule, "m_Tch", capsule.gameObject.AddComponent<Dragable>());
            Set(capsule, "m_Rnd", Sprite("Sprite", capsule.transform));
            return capsule;
        }

        /// <summary>A shape character prefab: its sprite (named after the shape), a collider to drag it by, and its arms, face
        /// and ribbon (hidden).</summary>
        private static GameObject Character(string shape, Transform parent)
        {
            // The object is named after the shape. Its normal sprite is loaded from PersoShape/
            // plus the shape, e.g. PersoShape/Carre.
            var perso = new GameObject(shape).AddComponent<PersoShapeBase>();
            perso.transform.SetParent(parent);
            perso.m_SpriteNormal = Resources.Load<UnityEngine.Sprite>("PersoShape/" + shape);
            // The Fond child's SpriteRenderer shows the normal sprite. m_Fond is that same child
            // object.
            perso.m_Spr = Sprite("Fond", perso.transform).GetComponent<SpriteRenderer>();
            perso.m_Spr.sprite = perso.m_SpriteNormal;
            perso.m_Fond = perso.m_Spr.gameObject;
            perso.m_BoxCollider = perso.gameObject.AddComponent<BoxCollider>();
            perso.gameObject.AddComponent<Dragable>();
            perso.m_Bras = Sprite("Bras", perso.transform);
            perso.m_Face = Sprite("Face", perso.transform);
            perso.m_Ruban = Sprite("Ruban", perso.transform);
            // Arms, face and ribbon are made inactive, so a new character shows only its body
            // sprite.
            perso.m_Bras.SetActive(false);
            perso.m_Face.SetActive(false);
            perso.m_Ruban.SetActive(false);
            return perso.gameObject;
        }

        /// <summary>A sandbox's achievements, as its prefab holds them: on the context, the game's manager, loader, menu view
        /// and adapter installers; under Canvas/GymRoot/HubRoot the menu (the star button "n/m" opening the task list) and the
        /// zoom viewer (with its speaker and close buttons); the task prefab (its text, image and speaker thumbnail, check and
        /// zoom buttons); and the error feedback of a task checked while unmet.</summary>
        private static void AchievementMenu(GameObject context, Transform canvas)
        {
            // GymRoot and HubRoot are nested UI nodes. The menu and the viewer both go under
            // HubRoot.
            var gymRoot = new GameObject("GymRoot", typeof(RectTransform));
            gymRoot.transform.SetParent(canvas);
            var hubRoot = new GameObject("HubRoot", typeof(RectTransform));
            hubRoot.transform.SetParent(gymRoot.transform);

            // The CanvasGroup and the AchievementMenuView share one object, and the menu starts
            // hidden.
            var menu = new GameObject("AchievementMenu").AddComponent<CanvasGroup>().gameObject.AddComponent<AchievementMenuView>();
            menu.transform.SetParent(hubRoot.transform);
            Set(menu, "invisibleOnStart", true);
            Button toggle = Button("Toggle", menu.transform);
            // The toggle's own CanvasGroup ignores parent groups, so the hidden menu's group
            // settings do not apply to it.
            toggle.gameObject.AddComponent<CanvasGroup>().ignoreParentGroups = true;
            Set(menu, "toggle", toggle);
            Set(menu, "toggleText", Label("Text", toggle.transform));
            Set(menu, "star", Image("Star", toggle.transform));
            Set(menu, "starComplete", Image("StarComplete", toggle.transform));
            // The Container is a plain UI node inside the menu, stored as the menu's container.
            var container = new GameObject("Container", typeof(RectTransform));
            container.transform.SetParent(menu.transform);
            Set(menu, "container", container.transform);

            var viewer = new GameObject("AchievementViewer").AddComponent<CanvasGroup>().gameObject.AddComponent<AchievementViewer>();
            viewer.transform.SetParent(hubRoot.transform);
            Set(viewer, "invisibleOnStart", true);
            Set(viewer, "text", Label("Text", viewer.transform));
            Set(viewer, "image", Image("Image", viewer.transform));
            Set(viewer, "audioButton", Button("ButtonSpeaker", viewer.transform));
            // The close button is wired directly to hide the viewer, with no field on the viewer
            // holding it.
            Button("ButtonClose", viewer.transform).onClick.AddListener(() => viewer.SetVisible(false));

            // The task template goes under an inactive holder on the canvas, apart from the
            // ProjectContext holders.
            var prefabs = new GameObject("Prefabs", typeof(RectTransform));
            prefabs.transform.SetParent(canvas);
            prefabs.SetActive(false);
            var task = new GameObject("Task", typeof(RectTransform)).AddComponent<AchievementView>();
            task.transform.SetParent(prefabs.transform);
            Set(task, "accomplishedBorder", Image("Border", task.transform));
            // One Thumbnail button is both the thumbnail container and the zoom-thumbnail button,
            // and holds the thumbnail text, image and speaker.
            Button thumbnail = Button("Thumbnail", task.transform);
            Set(task, "thumbnailContainer", thumbnail.transform);
            Set(task, "zoomThumbnailButton", thumbnail);
            Set(task, "textThumbnail", Label("Text", thumbnail.transform));
            Set(task, "imageThumbnail", Image("Image", thumbnail.transform));
            Set(task, "audioThumbnail", Button("ButtonSpeaker", thumbnail.transform));
            Button check = Button("ButtonCheck", task.transform);
            // The check button starts with the open sprite. The accomplished sprite is only stored
            // on the view.
            check.GetComponent<Image>().sprite = Resources.Load<UnityEngine.Sprite>("Achievements/CheckOpen");
            Set(task, "checkButton", check);
            Set(task, "checkButton_AccomplishedSprite", Resources.Load<UnityEngine.Sprite>("Achievements/CheckAccomplished"));
            Set(task, "zoomButton", Button("ButtonZoom", task.transform));

            // The error notifier is a root object whose error clip comes from Resources.
            var error = new GameObject("ErrorNotifier").AddComponent<ErrorNotifier>();
            Set(error, "errorClip", Resources.Load<AudioClip>("Sounds/Error"));

            // The menu, viewer and error notifier are bound in this scene's context with the
            // binding's default type.
            context.AddComponent<ZenjectBinding>().Components = new Component[] { menu, viewer, error };
            context.AddComponent<AchievementManagerMonoInstaller>();
            context.AddComponent<AchievementLoaderMonoInstaller>();
            // A new AchievementViewSettings is filled with the task template and then handed to
            // the view manager installer as its settings.
            Set(context.AddComponent<AchievementViewManagerMonoInstaller>(), "settings", Set(new AchievementViewSettings(), "achievementViewPrefab", task));
            context.AddComponent<AchievementAdapterInstaller>();
            // The SceneContext goes on last, after every installer and binding, and resolves
            // through the Profile context.
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
        }

        private static Image Image(string name, Transform parent)
        {
            // A plain Image under the parent. Like most helpers here, it is parented with world
            // position kept.
            var image = new GameObject(name).AddComponent<Image>();
            image.transform.SetParent(parent);
            return image;
        }

        /// <summary>Sign-in of teachers and students by name (the backend's stub switch on), the product chosen after it, then
        /// the play sessions of the profiles, with their state managers.</summary>
        private static AccountServicesScriptableInstaller TeacherStudentAccountServices()
        {
            // The backend installer's settings switch useStubs on; its other settings keep their
            // defaults.
            var backend = Set(ScriptableObject.CreateInstance<BackendScriptableInstaller>(), "settings",
                new BackendScriptableInstaller.Settings { useStubs = true });
            // Exploration mode is turned off while its stub flag is set.
            var exploration = Set(ScriptableObject.CreateInstance<ExplorationModeScriptableInstaller>(), "settings",
                new ExplorationModeScriptableInstaller.Settings { enabled = false, stub = true });
            // Both resume settings are default-constructed objects written into the profiles
            // installer.
            var profiles = Set(ScriptableObject.CreateInstance<ProfileOnlineManagerInstaller>(), "syncStorageOnResume", new ProfileSyncStorageOnResume.Settings());
            Set(profiles, "synchronizeOnResume", new SynchronizeOnResumeTrigger.Settings());
            var loginAccessMode = ScriptableObject.CreateInstance<SchoolLoginAccessTeacherStudentFlowControllerInstaller>();
            // The flow controller and the account services installer get fixed object names.
            loginAccessMode.name = "TeacherStudentLoginInstaller";
            var accountServices = ScriptableObject.CreateInstance<AccountServicesScriptableInstaller>();
            accountServices.name = "AccountServicesInstaller";
            Set(accountServices, "loginAccessMode", loginAccessMode);
            // The start scene is ScLoginAccess, the login-access scene registered in Register.
            Set(accountServices, "startScene", "ScLoginAccess");
            // Set returns the account services installer, which is this method's result. The
            // sub-installers are listed in this order: backend, exploration, profiles, play
            // sessions, profile state.
            return Set(accountServices, "installers", new List<ScriptableObjectInstaller>
            {
                backend, exploration, profiles, ScriptableObject.CreateInstance<UserOnlinePlaySessionManagerInstaller>(),
                ScriptableObject.CreateInstance<ProfileStateManagerInstaller>()
            });
        }

        /// <summary>The sign-in form: the user's name, the teacher toggle (off: a student), the sign-in button and the error text.</summary>
        private static void SignIn(Transform canvas)
        {
            var login = new GameObject("Login").AddComponent<LoginView>();
            login.transform.SetParent(canvas);
            // The name is typed in an InputField made by Field.
            Set(login, "nameField", Field("NameField", login.transform));
            Set(login, "teacherToggle", Toggle("TeacherToggle", login.transform, false));
            // A home toggle is also built and starts off.
            Set(login, "homeToggle", Toggle("HomeToggle", login.transform, false));
            Set(login, "signInButton", Button("ButtonSignIn", login.transform));
            Set(login, "errorText", Label("ErrorText", login.transform));
        }

        /// <summary>The product choice: a title and a button per product of the bundle (copies of the button prefab).</summary>
        private static ProductViewer ProductViewer(Transform canvas, bool invisibleOnStart)
        {
            // The CanvasGroup and ProductViewer share one object. The caller chooses whether it
            // starts hidden.
            var viewer = new GameObject("ProductViewer").AddComponent<CanvasGroup>().gameObject.AddComponent<ProductViewer>();
            viewer.transform.SetParent(canvas);
            Set(viewer, "invisibleOnStart", invisibleOnStart);
            Set(viewer, "title", Label("Title", viewer.transform));
            // Buttons is a plain GameObject, not a UI node, and serves as the container for the
            // copied product buttons.
            var buttons = new GameObject("Buttons");
            buttons.transform.SetParent(viewer.transform);
            Set(viewer, "buttonContainer", buttons.transform);
            // The button prefab is loaded from Resources by type, and is null if
            // ProductChoiceButton is absent. Set returns the viewer.
            return Set(viewer, "buttonPrefab", Resources.Load<ProductChoiceButton>("ProductChoiceButton"));
        }

        /// <summary>The launcher's menu: the launch button (then the product choice), the sign-in modes (the app's one), the
        /// stub backend and stub exploration toggles on, the resume-sync debug toggle off, the launch's cover, and the choice
        /// dialog its clean buttons ask.</summary>
        private static void ProductMenuScene(Scene scene)
        {
            // No SceneContext is created in this scene.
            Camera();
            Transform canvas = Canvas();
            var menu = new GameObject("ProductMenu").AddComponent<ProductMenuController>();
            menu.transform.SetParent(canvas);
            // The product bundle is loaded from Resources, and is null if absent.
            Set(menu, "productBundle", Resources.Load<ProductBundle>("ProductBundle"));
            // The menu's product viewer is built hidden, the same as on the login-access screen.
            Set(menu, "productViewer", ProductViewer(canvas, true));
            Set(menu, "launchButton", Button("ButtonLaunch", menu.transform));
            // The only sign-in mode on offer is the AccountServices instance that Register filled.
            Set(menu, "accountServices", new List<AccountServicesScriptableInstaller> { AccountServices });
            // The stub backend and stub exploration toggles start on, and the resume-sync debug
            // toggle starts off.
            Set(menu, "stubBackendToggle", Toggle("StubBackendToggle", menu.transform, true));
            Set(menu, "debugResumeSynchronizationToggle", Toggle("DebugResumeSyncToggle", menu.transform, false));
            Set(menu, "useStubExplorationModeToggle", Toggle("StubExplorationToggle", menu.transform, true));
            Set(menu, "transitioner", Resources.Load<ScriptableSceneTransitioner>("Transitions/ScriptableSceneTransitioner"));
            // The dialog manager here is not bound through Zenject, unlike the one Dialogs makes.
            Set(menu, "userDialog", ChoiceDialogs(canvas));
        }

        /// <summary>
        /// The toggle's Image and Toggle share one object. isOn is set directly before the toggle
        /// is returned.
        /// </summary>
        private static Toggle Toggle(string name, Transform parent, bool isOn)
        {
            var toggle = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<Toggle>();
            toggle.transform.SetParent(parent);
            toggle.isOn = isOn;
            return toggle;
        }

        /// <summary>The profile picker: a button per profile (copies of the template), a name field and the add button.</summary>
        private static void MainMenu(Scene scene)
        {
            // A bare SceneContext.
            SceneContext();
            Camera();
            var menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
            menu.transform.SetParent(Canvas());
            // The profile button template is a live Button under the menu, with a Name label, and
            // is not under an inactive holder.
            Button template = Button("Profile", menu.transform);
            Label("Name", template.transform);
            Set(menu, "profileButtonTemplate", template);
            Set(menu, "newProfileName", Field("NewProfileName", menu.transform));
            Set(menu, "addProfileButton", Button("ButtonAdd", menu.transform));
        }

        private static InputField Field(string name, Transform parent)
        {
            // The Image gives the InputField a graphic on its object.
            var field = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<InputField>();
            field.transform.SetParent(parent);
            return field;
        }

        /// <summary>The accessibility plug-in's manager under the ProjectContext, and its installer with the prefab's settings
        /// (settings bound in the StaticContext by a launcher take their place).</summary>
        private static void Accessibility(GameObject projectContext)
        {
            var managerObject = new GameObject("UAP_AccessibilityManager");
            managerObject.transform.SetParent(projectContext.transform);
            // The manager is a child object of the ProjectContext. The installer sits on the
            // ProjectContext itself and holds a reference to it.
            var manager = managerObject.AddComponent<UAP_AccessibilityManager>();
            var installer = projectContext.AddComponent<AccessibilityInstaller>();
            Set(installer, "manager", manager);
            // The installer's default settings turn the reader on and save its enabled state.
            Set(installer, "settings", new AccessibilityInstaller.Settings { isReaderEnabled = true, saveEnabledState = true });
        }

        /// <summary>The app language controller and its locale picker (hidden until needed; a template button copied per locale).</summary>
        private static void LanguagePicker(Transform canvas)
        {
            // Set returns the new menu with invisibleOnStart written, and the menu is then moved
            // under the canvas.
            var menu = Set(new GameObject("LocaleSelectionMenu").AddComponent<LocaleSelectionMenu>(), "invisibleOnStart", true);
            menu.transform.SetParent(canvas);
            // The locale button template has a child Label and stays under the menu.
            Button template = Button("Locale", menu.transform);
            Label("Label", template.transform);
            Set(menu, "localeButton", template);
            // The language controller is a root object that holds the menu as its menuSelection.
            Set(new GameObject("ApplicationLanguageController").AddComponent<ApplicationLanguageController>(), "menuSelection", menu);
        }

        /// <summary>The bitmap drawing tool as an activity places it: an 8 x 8 drawing quad (Drawing) whose pointer strokes
        /// the CPU engine paints into its texture, and the tool's UI at the screen's left edge (Canvas/DrawingUI: its colour
        /// menu ButtonColor, opened by a click, with the palette's colours under ButtonColor/Menu/List, black first and red,
        /// the starting colour, last; ButtonUndo and ButtonTrash).</summary>
        private static void ToolDrawing(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            var area = new GameObject("Drawing").AddComponent<MeshRenderer>();
            // The quad is scaled to 8 by 8. Its BoxCollider lets the drag-click detector receive
            // the pointer.
            area.transform.localScale = new Vector3(8, 8, 1);
            area.gameObject.AddComponent<BoxCollider>();
            var detector = area.gameObject.AddComponent<DragClickDetector>();
            // The drawing area wraps the quad's MeshRenderer. The engine gets both the detector
            // and the area.
            var drawingArea = Set(area.gameObject.AddComponent<BitmapDrawingAreaMeshRenderer>(), "areaRenderer", area);
            var engine = area.gameObject.AddComponent<BitmapDrawingToolSignal>();
            // The event is created here before anything can subscribe to it.
            engine.UndoStatusChanged = new UnityEngine.Events.UnityEvent();
            Set(Set(engine, "dragClickDetector", detector), "drawingArea", drawingArea);

            var config = ScriptableObject.CreateInstance<TalreLin.School.Core.Tools.BitmapDrawing.Config.BitmapDrawingToolConfig>();
            // Eight colours from index 0 to 7. The fourth value, 1, 0.5, 0, is orange.
            config.palette = new List<Color> { Color.black, Color.blue, new Color(1f, 0.5f, 0f, 1f), Color.green, Color.yellow, Color.magenta, Color.grey, Color.red };
            // A single brush size, 10.
            config.brushSizes = new List<float> { 10 };
            config.backgroundColor = Color.white;
            var ui = new GameObject("DrawingUI", typeof(RectTransform)).AddComponent<TalreLin.School.Core.Tools.BitmapDrawing.Scripts.UI.BitmapDrawingToolUI>();
            ui.transform.SetParent(canvas);
            ((RectTransform)ui.transform).anchoredPosition = new Vector2(-860, 0);
            // Makes a 60 by 60 button under the UI at x 0 and the given y. The colour button uses
            // y 300, undo -100 and trash -200.
            Button UiButton(string name, float y)
            {
                Button button = Button(name, ui.transform);
                ((RectTransform)button.transform).sizeDelta = new Vector2(60, 60);
                ((RectTransform)button.transform).anchoredPosition = new Vector2(0, y);
                return button;
            }
            var colors = UiButton("ButtonColor", 300).gameObject.AddComponent<TalreLin.School.Core.Tools.BitmapDrawing.Scripts.UI.BitmapDrawingToolColorDropMenu>();
            // The Mask on Menu clips the colour list below it.
            var menu = new GameObject("Menu", typeof(RectTransform)).AddComponent<Mask>().transform;
            menu.SetParent(colors.transform);
            var list = new GameObject("List", typeof(RectTransform)).AddComponent<VerticalLayoutGroup>().transform;
            list.SetParent(menu);
            // Colour is the row template; its Swatch child image shows the colour.
            Button template = Button("Colour", list);
            ((RectTransform)template.transform).sizeDelta = new Vector2(60, 60);
            Image("Swatch", template.transform);
            // Three chained Sets fill the drop menu's menu rect, list rect and template object.
            Set(Set(Set(colors, "menuRect", menu), "menuListRect", list), "templateButton", template.gameObject);
            Set(colors, "templateIcon", Image("Icon", colors.transform));
            // The UI gets the config, the drop menu and the engine on one chain.
            Set(Set(Set(ui, "config", config), "colorDropMenu", colors), "drawingToolEngine", engine);
            Set(Set(ui, "undoButton", UiButton("ButtonUndo", -100)), "trashButton", UiButton("ButtonTrash", -200));
        }

        /// <summary>The draw board as an activity places it: a 4 x 4 grid (cell 0,0 at -1.5,-1.5, one unit a cell) with its
        /// undo history and one pencil on cell 0,0 dragged by its handle (DrawBoard/Pencil/Handle); the board is bound in
        /// the scene for the AlgoCode draw nodes, which its AlgoDrawCodeController builds from code text.</summary>
        private static void ToolDrawBoard(Scene scene)
        {
            // The SceneContext component is added before the board exists. The binding to it is
            // added near the end.
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            Camera();
            Canvas();
            var holder = new GameObject("DrawBoard");
            // The holder stays inactive while its components are added and wired. Unity runs their
            // Awake only when the holder is activated at the end, after the fields are filled.
            holder.SetActive(false);
            // The board's origin is -1.5,-1.5. With one unit per cell, cell 3,3 is at 1.5,1.5.
            holder.transform.position = new Vector3(-1.5f, -1.5f, 0);
            var grid = holder.AddComponent<BoardGrid>();
            var board = Set(holder.AddComponent<DrawBoard>(), "board", grid);
            Set(holder.AddComponent<DrawBoardHistory>(), "drawBoard", board);
            holder.AddComponent<TalreLin.School.Core.Tools.DrawBoard.Nodes.AlgoDrawCodeController>();
            var pencil = new GameObject("Pencil").AddComponent<CanvasGroup>();
            // Passing false puts the pencil at the holder's origin, which is cell 0,0.
            pencil.transform.SetParent(holder.transform, false);
            var line = new GameObject("Line").AddComponent<UnityEngine.UI.Extensions.UILineRenderer>();
            line.transform.SetParent(pencil.transform, false);
            // The pencil's line starts with a single point at zero.
            line.Points = new[] { Vector2.zero };
            var handle = new GameObject("Handle").AddComponent<Movable>();
            handle.transform.SetParent(pencil.transform, false);
            handle.moveBoundsEnabled = true;
            // The handle gets a world-space Canvas of its own.
            handle.gameObject.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            var drawPencil = pencil.gameObject.AddComponent<DrawPencil>();
            Set(Set(Set(drawPencil, "handle", handle), "renderer", line), "canvasGroup", pencil);
            // The board is bound in this scene's context with the binding's default type.
            context.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { board };
            // Activation comes last, so every component on the holder starts with its references
            // set.
            holder.SetActive(true);
        }

        /// <summary>A resizable box as an activity places it: its bottom-left corner at the origin, its top-right corner the
        /// resize handle (ResizableBox/Handle, dragged through its collider), corners, edges and content as children.</summary>
        private static void ToolResizableBox(Scene scene)
        {
            SceneContext();
            Camera();
            var holder = new GameObject("ResizableBox");
            // The holder stays inactive until its fields are filled and is activated at the end.
            holder.SetActive(false);
            var box = holder.AddComponent<ResizableBox>();
            var handle = new GameObject("Handle").AddComponent<Dragable>();
            handle.transform.SetParent(holder.transform, false);
            handle.gameObject.AddComponent<BoxCollider>();
            // One handle object serves as both the resize handle and the top-right corner.
            Set(Set(box, "resizeHandle", handle), "topRight", handle.transform);
            // Each name is the ResizableBox field name. The object name is the same with its first
            // letter upper-cased, e.g. topLeft becomes TopLeft.
            foreach (string part in new[] { "topLeft", "bottomRight", "bottomLeft", "left", "right", "top", "bottom", "content" })
            {
                var child = new GameObject(char.ToUpper(part[0]) + part.Substring(1));
                child.transform.SetParent(holder.transform, false);
                Set(box, part, child.transform);
            }
            // An empty array: no edge is draggable.
            box.edgesDragableComponents = new Dragable[0];
            holder.SetActive(true);
        }

        /// <summary>The place-value boxes as an activity places them: units, tens and hundreds boxes (PlaceValueBoxes/Units..),
        /// each spawning physics cubes at its spawn root, with its buttons and count (Canvas/Units/Add, Remove, Count) and a
        /// button freezing the cubes of all three (Canvas/Freeze).</summary>
        private static void ToolPlaceValueBoxes(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            var prefabs = Prefabs();
            // The cube template has a BoxCollider, a Rigidbody and a CubeMover that holds that
            // Rigidbody.
            var cube = new GameObject("Cube").AddComponent<BoxCollider>().gameObject.AddComponent<Rigidbody>().gameObject;
            cube.transform.SetParent(prefabs.transform);
            Set(cube.AddComponent<TalreLin.School.Core.Tools.PlaceValue.CubeMover>(), "cubeRigidbody", cube.GetComponent<Rigidbody>());
            var holder = new GameObject("PlaceValueBoxes");
            var boxes = holder.AddComponent<TalreLin.School.Core.Tools.PlaceValue.PlaceValueBoxes>();
            // Each tuple pairs a box's object name with the PlaceValueBoxes field name it is
            // stored in, as the names stand.
            foreach (var (name, field) in new[] { ("Units", "boxUnite"), ("Tens", "boxDizaine"), ("Hundreds", "boxCentaine") })
            {
                var box = new GameObject(name).AddComponent<TalreLin.School.Core.Tools.PlaceValue.Box>();
                box.transform.SetParent(holder.transform);
                var spawn = new GameObject("Spawn");
                spawn.transform.SetParent(box.transform);
                // Each box has a UI node with the same name under the canvas, holding its Count
                // label and its Add and Remove buttons.
                var ui = new GameObject(name, typeof(RectTransform));
                ui.transform.SetParent(canvas);
                // Each box gets the shared cube template and its own empty cube list.
                Set(Set(Set(box, "rootSpawn", spawn), "cubePrefab", cube), "cubes", new List<GameObject>());
                Set(Set(box, "countObject", Label("Count", ui.transform)), "canvas", ui);
                Button("Add", ui.transform).onClick.AddListener(box.Add);
                Button("Remove", ui.transform).onClick.AddListener(box.Remove);
                Set(boxes, field, box);
            }
            // Freeze passes true to PauseBoxes, which reaches all three boxes through the
            // PlaceValueBoxes component.
            Button("Freeze", canvas).onClick.AddListener(() => boxes.PauseBoxes(true));
        }

        /// <summary>The noom-fence counter as an activity places it: a fence of columns of ten (NoomFence) with its counter
        /// (NoomFence/Counter), moved to the cell of the value the activity counts, one more or one less a button
        /// (Canvas/Plus, Canvas/Minus; the count starts at 1).</summary>
        private static void ToolNoomFence(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            var fence = new GameObject("NoomFence");
            // The fence sits at -2,-5 and the counter sits at its origin.
            fence.transform.position = new Vector3(-2, -5, 0);
            var counter = new GameObject("Counter").AddComponent<TalreLin.School.Core.Tools.Nums.NoomFenceAnimator>();
            counter.transform.SetParent(fence.transform, false);
            // One local shared by both lambdas, so the buttons change the same count. From 1, Plus
            // sends 2; Minus from 1 sends 0 and then -1. The second argument is always 10.
            int value = 1;
            Button("Plus", canvas).onClick.AddListener(() => counter.UpdateValue(++value, 10));
            Button("Minus", canvas).onClick.AddListener(() => counter.UpdateValue(--value, 10));
        }

        /// <summary>The snap beam as a sushi snap shows it: a beam (SnapBeam, four frames) joining a fixed anchor at the origin
        /// (Anchor) and a piece dragged by its collider (Piece, at 2,0), re-anchored at each new position of the piece.</summary>
        private static void ToolSnapBeam(Scene scene)
        {
            SceneContext();
            Camera();
            // The anchor is an empty object at the world origin.
            var anchor = new GameObject("Anchor").transform;
            var piece = new GameObject("Piece").AddComponent<BoxCollider>().gameObject.AddComponent<Dragable>();
            piece.transform.position = new Vector3(2, 0, 0);
            var beam = new GameObject("SnapBeam").AddComponent<TalreLin.School.Core.Tools.Nums.Sushi.FxSnap.Beam>();
            var frames = new List<UnityEngine.Sprite>();
            for (int i = 0; i < 4; i++)
            {
                // Each frame is a blank 64 by 50 texture with its pivot at the centre.
                frames.Add(UnityEngine.Sprite.Create(new Texture2D(64, 50), new Rect(0, 0, 64, 50), new Vector2(0.5f, 0.5f)));
            }
            Set(Set(beam, "spriteRenderer", Sprite("Sprite", beam.transform).GetComponent<SpriteRenderer>()), "sprites", frames);
            // The beam is placed once between the anchor and the piece's start at 2,0.
            beam.AnchorePoints(anchor.position, piece.transform.position);
            // The piece's new-position callback re-places the beam from the fixed anchor to each
            // position it reports.
            piece.m_OnNewPos = position => beam.AnchorePoints(anchor.position, position);
        }

        /// <summary>The (old) x-ray lens as an activity places it: its bottom-left corner at -2,-1 (Lens), its screen showing a
        /// second camera's picture (Lens/Root/Anchor/Screen), its top-right corner the resize handle (Lens/Handle, dragged
        /// through its collider), corners, borders, the x-ray lever, the clear button and the slate's writing roots.</summary>
        private static void ToolLens(Scene scene)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            // MultiTouchMgr's shared instance is bound in this scene's context.
            context.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { MultiTouchMgr.Instance };
            Camera();
            var holder = new GameObject("Lens");
            // Inactive while the scanner is wired, then activated at the end, so its Awake sees
            // the filled fields.
            holder.SetActive(false);
            holder.transform.position = new Vector3(-2, -1, 0);
#pragma warning disable CS0618
            var lens = holder.AddComponent<TalreLin.School.Core.Tools.OldScanner.Scanner>();
#pragma warning restore CS0618
            // Child parents with false, so each part below starts at the holder's position.
            var lensCamera = Child("LensCamera", holder.transform).AddComponent<Camera>();
            lensCamera.orthographic = true;
            var root = Child("Root", holder.transform);
            var anchor = Child("Anchor", root.transform).AddComponent<RendererAnchor>();
            // The anchor point is set to zero.
            anchor.m_Anchor = Vector2.zero;
            var screen = Child("Screen", anchor.transform).AddComponent<MeshRenderer>();
            var handle = Child("Handle", holder.transform).AddComponent<BoxCollider>().gameObject.AddComponent<Dragable>();
            // The handle is moved one unit toward the camera.
            handle.transform.localPosition = new Vector3(0, 0, -1);
            Set(Set(Set(Set(lens, "m_Cam", lensCamera), "m_Screen", screen), "m_AnchorScreen", anchor), "m_RootScreen", root);
            Set(Set(lens, "m_Tch", handle), "m_ScreenCollider", screen.gameObject.AddComponent<BoxCollider>());
            Set(lens, "m_ScreenTch", screen.gameObject.AddComponent<Touchable>());
            // Substring(2) drops the leading m_, so the object names are CornerUL, CornerUR,
            // CornerDR, LevierXray2 and BTClear.
            foreach (string corner in new[] { "m_CornerUL", "m_CornerUR", "m_CornerDR", "m_LevierXray2", "m_BTClear" })
            {
                Set(lens, corner, Child(corner.Substring(2), holder.transform));
            }
            // Borders are named the same way (BorderL and so on) and each gets a MeshRenderer.
            foreach (string border in new[] { "m_BorderL", "m_BorderR", "m_BorderU", "m_BorderD" })
            {
                Set(lens, border, Child(border.Substring(2), holder.transform).AddComponent<MeshRenderer>());
            }
            // Find looks for the BTClear child that the loop above created, so the loop must run
            // first. Its touch target is a BoxCollider plus a Touchable.
            Set(lens, "m_TchClear", lens.transform.Find("BTClear").gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<Touchable>());
            var write = Child("Write", holder.transform);
            Set(Set(lens, "m_RootWrite", write), "m_RootBrush", Child("Brush", write.transform));
            var prefabs = Prefabs();
            // The trail template is a LineRenderer under the inactive holder. The BoxFit list
            // starts empty.
            Set(Set(lens, "m_TrailPrefab", Child("Trail", prefabs.transform).AddComponent<LineRenderer>()), "m_LBxFit", new List<TalreLin.School.Core.Tools.OldScanner.BoxFit>());
            holder.SetActive(true);
        }

        /// <summary>The shape characters as an activity makes them: a creator (ShapeCreator) holding the square's prefab (its
        /// normal, "haut" and 3D sprites and pose skeletons, arms, face and ribbon), which Canvas/Create asks for a white
        /// square with a face, in normal pose and with its sorting tags; Canvas/Haut, Canvas/Red and Canvas/Arms then change
        /// the newest character's pose, colour and arms.</summary>
        private static void ToolShapeCharacters(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            var prefabs = Prefabs();
            // Reuses the Catego character builder for the square, then adds the extra sprites,
            // roots and skeletons.
            var prefab = Character("Carre", prefabs.transform).GetComponent<PersoShapeBase>();
            prefab.m_SpriteHaut = Resources.Load<UnityEngine.Sprite>("PersoShape/CarreHaut");
            prefab.m_Sprite3D = Resources.Load<UnityEngine.Sprite>("PersoShape/Carre3D");
            prefab.m_RootBrasL = Sprite("RootBrasL", prefab.transform);
            prefab.m_RootBrasR = Sprite("RootBrasR", prefab.transform);
            // The face and ribbon roots are the same objects as the face and ribbon.
            prefab.m_RootFace = prefab.m_Face;
            prefab.m_RootRuban = prefab.m_Ruban;
            // The arms are moved under the left arm root.
            prefab.m_Bras.transform.SetParent(prefab.m_RootBrasL.transform);
            var skeletons = new List<GameObject>();
            foreach (string pose in new[] { "SkelNormal", "SkelHaut", "Skel3D" })
            {
                var skeleton = new GameObject(pose);
                skeleton.transform.SetParent(prefab.transform);
                foreach (string bone in new[] { "BrasGauche", "BrasDroit", "Face", "Ruban" })
                {
                    var child = new GameObject(bone);
                    child.transform.SetParent(skeleton.transform);
                    // Each pose gets four bones. The right arm is at x 0.5, the left arm at -0.5,
                    // the others at 0, and all are raised 0.5 in SkelHaut. For example,
                    // SkelHaut/BrasGauche is at -0.5,0.5,0.
                    child.transform.localPosition = new Vector3(bone == "BrasDroit" ? 0.5f : bone == "BrasGauche" ? -0.5f : 0, pose == "SkelHaut" ? 0.5f : 0, 0);
                }
                skeletons.Add(skeleton);
            }
            // The skeletons are assigned in loop order: normal, haut, 3D.
            prefab.m_SkelNormal = skeletons[0];
            prefab.m_SkelHaut = skeletons[1];
            prefab.m_Skel3D = skeletons[2];
            var creator = new GameObject("ShapeCreator").AddComponent<PersoShapeCreator>();
            creator.m_LPerso.Add(prefab.gameObject);
            // Holds the character that Create last returned. Haut, Red and Arms act on it.
            PersoShapeBase newest = null;
            Button("Create", canvas).onClick.AddListener(() => newest = creator.Create(new PersoShapeConfig { Name = "Carre", Face = true, Mode = "normal", Col = Color.white }, true));
            Button("Haut", canvas).onClick.AddListener(() => newest.SetMode("haut"));
            Button("Red", canvas).onClick.AddListener(() => newest.SetColor(Color.red));
            // Each press flips the arms' active state.
            Button("Arms", canvas).onClick.AddListener(() => newest.m_Bras.SetActive(!newest.m_Bras.activeSelf));
        }

        /// <summary>The teacher's pointer hand as an activity holds it: its overlay camera and finger (TeacherHand/Finger),
        /// shown while teacher mode is on and the teacher lets the hand show (the H key), and a spot to point at (Spot, at
        /// 2,1).</summary>
        private static void ToolTeacherHand(Scene scene)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { MultiTouchMgr.Instance };
            Camera();
            var hand = new GameObject("TeacherHand");
            hand.SetActive(false);
            // HandMaster sits on the hand object, which stays inactive until its camera and finger
            // are wired.
            var master = hand.AddComponent<TalreLin.School.Core.Tools.HandMaster.HandMaster>();
            var handCamera = new GameObject("HandCamera").AddComponent<Camera>();
            handCamera.transform.SetParent(hand.transform);
            var finger = new GameObject("Finger");
            finger.transform.SetParent(hand.transform);
            // The finger's sprite renderer comes from a Sprite child under Finger.
            Set(Set(Set(master, "m_Cam", handCamera), "m_RootFinger", finger), "m_Finger", Sprite("Sprite", finger.transform).GetComponent<SpriteRenderer>());
            // The spot only needs a collider at 2,1 to point at.
            new GameObject("Spot").AddComponent<BoxCollider>().transform.position = new Vector3(2, 1, 0);
            hand.SetActive(true);
        }

        /// <summary>
        /// Writes a field by name on any object and returns the target, so calls nest: Set(Set(x,
        /// "a", 1), "b", 2) fills a and b on x. The field may be public or private.
        /// </summary>
        private static T Set<T>(T target, string field, object value)
        {
            // Starts at the runtime type, not T, and climbs the base types. GetField with
            // DeclaredOnly does not return a base class's private fields, so each level is
            // searched on its own. The loop has no exit condition; a name found on no type reaches
            // object's null BaseType and the call throws.
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    // SetValue applies the runtime value as it is. A value whose type does not fit
                    // the field makes the call throw.
                    info.SetValue(target, value);
                    return target;
                }
            }
        }

        /// <summary>The numeric keypad of an activity scene: digit, erase, OK and cancel buttons and the screen text on a panel
        /// that drags within the camera's view, hidden until a request, in a canvas of that camera; its accessible group.</summary>
        public static void NumericalInput(Camera camera)
        {
            var canvas = new GameObject("NumericalInputCanvas").AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            // The keypad's canvas renders through the camera passed in, not as an overlay.
            canvas.worldCamera = camera;
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            var input = new GameObject("Keypad").AddComponent<CanvasGroup>().gameObject.AddComponent<UIntNumericalTextInput>();
            input.transform.SetParent(canvas.transform);
            // The Panel carries DragControl, so the whole keypad can be dragged.
            Transform panel = new GameObject("Panel").AddComponent<Image>().gameObject.AddComponent<DragControl>().transform;
            panel.SetParent(input.transform);
            Set(input, "screenText", Label("Screen", panel));
            // The keypad starts hidden.
            Set(input, "invisibleOnStart", true);
            for (int digit = 0; digit <= 9; digit++)
            {
                // A for loop's variable is one shared variable, so each button captures its own
                // copy. Without it, every button would add the loop's final value.
                int typed = digit;
                Button("Button" + digit, panel).onClick.AddListener(() => input.AddDigit(typed));
            }
            Button("ButtonErase", panel).onClick.AddListener(input.EraseDigit);
            Button("ButtonOk", panel).onClick.AddListener(input.Validate);
            Button("ButtonCancel", panel).onClick.AddListener(input.Cancel);
            // The screen reader's group of the keypad's elements (its screen and buttons), on while the keypad shows.
            foreach (Transform element in panel) element.gameObject.AddComponent<UAP_BaseElement>();
            // The adapter links the keypad view to its accessible group root, both on the keypad's
            // object.
            Set(Set(input.gameObject.AddComponent<AccessibleUIGroupRootViewAdapter>(), "view", input), "groupRoot", input.gameObject.AddComponent<AccessibleUIGroupRoot>());
        }

        /// <summary>The sticker zone, in the profile's context (the code names no scene; the hub's ButtonStickers opens it): the
        /// pages (Canvas/StickerZone/Desktops/Pages/PageN, stickers on them named after their sticker), the page dots, the
        /// worm, and the pack viewer where a newly earned pack arrives (Canvas/StickerZone/PackViewer/Packs/NAME; a drag on it
        /// slices it open).</summary>
        private static void StickerZoneScene(Scene scene)
        {
            // Resolves through the Profile context, like the hub.
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            Transform canvas = Canvas();
            // Canvas() makes an overlay canvas; here it is switched to render through the main
            // camera.
            canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            canvas.GetComponent<Canvas>().worldCamera = UnityEngine.Camera.main;
            var zone = new GameObject("StickerZone", typeof(RectTransform));
            zone.transform.SetParent(canvas);
            var prefabs = new GameObject("Prefabs", typeof(RectTransform));
            prefabs.transform.SetParent(zone.transform);
            // The sticker and pack templates and the page dot template go under this inactive
            // holder.
            prefabs.SetActive(false);

            var desktop = new GameObject("Desktops", typeof(RectTransform)).AddComponent<MultiDesktop>();
            desktop.transform.SetParent(zone.transform);
            // The pages' parent is a Movable, which the desktop uses as its movable container.
            var pages = new GameObject("Pages", typeof(RectTransform)).AddComponent<Movable>();
            pages.transform.SetParent(desktop.transform);
            // Three pages, Page0 to Page2, each a Container.
            for (int page = 0; page < 3; page++)
            {
                var container = new GameObject("Page" + page, typeof(RectTransform)).AddComponent<Container>();
                container.transform.SetParent(pages.transform);
                // The page's backdrop covers the screen: a touch on an empty spot of the page lands on it, and the swipe
                // goes up to the strip's Movable (nothing else on the page takes a drag).
                var backdrop = (RectTransform)Panel("Background", container.transform);
                // Sized from the screen's size at the moment the scene is built.
                backdrop.sizeDelta = new Vector2(Screen.width, Screen.height);
                // Panel leaves what it makes inactive, so the backdrop is turned back on here.
                backdrop.gameObject.SetActive(true);
                Set(container, "background", backdrop.GetComponent<Image>());
            }
            var bar = new GameObject("NavigationBar", typeof(RectTransform)).AddComponent<NavigationBar>();
            bar.transform.SetParent(desktop.transform);
            // The items container is written first; the next line reads it back through the
            // NavigationBarItemContainer property to parent it, so the order matters.
            Set(bar, "navigationBarItemContainer", new GameObject("Items", typeof(RectTransform)).transform);
            bar.NavigationBarItemContainer.SetParent(bar.transform);
            // The page dot template is a Button under the inactive holder.
            Set(bar, "itemPrefab", Button("Page", prefabs.transform));
            Set(desktop, "desktopContainer", pages.transform);
            Set(desktop, "movableContainer", pages);
            Set(desktop, "navigationBar", bar);
            Set(desktop, "canvasGroup", desktop.gameObject.AddComponent<CanvasGroup>());
            // The switch window is a new default BoundsPercentage.
            Set(desktop, "desktopElementSwitchWindow", new VALROVIA.Core.Math.BoundsPercentage());
            // Builds an Image with a border feedback that holds its own rect transform and image.
            MultiDesktopBorderFeedback Feedback(string name, Transform parent)
            {
                var glow = new GameObject(name, typeof(RectTransform)).AddComponent<Image>();
                glow.transform.SetParent(parent);
                return Set(Set(glow.gameObject.AddComponent<MultiDesktopBorderFeedback>(), "rectTransform", glow.transform), "image", glow);
            }
            // For left and right, the field names are side plus BorderFeedback or SwitchBorder,
            // and the object names start upper-cased, e.g. LeftSwitchBorder.
            foreach (string side in new[] { "left", "right" })
            {
                string name = char.ToUpper(side[0]) + side.Substring(1);
                Set(desktop, side + "BorderFeedback", Feedback(name + "BorderFeedback", desktop.transform));
                var border = new GameObject(name + "SwitchBorder", typeof(RectTransform)).AddComponent<MultiDesktopSwitchBorder>();
                border.transform.SetParent(desktop.transform);
                MultiDesktopBorderFeedback content = Feedback("Content", border.transform);
                // Each switch border gets Background and Content feedbacks. The content image is
                // the Content feedback's own Image.
                Set(Set(Set(border, "backgroundFeedback", Feedback("Background", border.transform)), "contentFeedback", content), "contentImage", content.GetComponent<Image>());
                Set(desktop, side + "SwitchBorder", border);
            }

            var root = new GameObject("Zone", typeof(RectTransform));
            root.transform.SetParent(zone.transform);
            var views = root.AddComponent<StickerViewManager>();
            // The sticker template has Element and StickerView on one object, with a child Image.
            var sticker = new GameObject("Sticker", typeof(RectTransform)).AddComponent<Element>().gameObject.AddComponent<StickerView>();
            sticker.transform.SetParent(prefabs.transform);
            var image = new GameObject("Image", typeof(RectTransform)).AddComponent<Image>();
            image.transform.SetParent(sticker.transform);
            Set(Set(sticker, "element", sticker.GetComponent<Element>()), "image", image);
            Set(Set(views, "multiDesktop", desktop), "stickerViewPrefab", sticker);

            var viewer = new GameObject("PackViewer", typeof(RectTransform)).AddComponent<StickerPackViewer>();
            viewer.transform.SetParent(zone.transform);
            Image background = Panel("Background", viewer.transform).GetComponent<Image>();
            background.gameObject.AddComponent<CanvasGroup>();
            Set(viewer, "background", background);
            var packs = new GameObject("Packs", typeof(RectTransform)).transform;
            packs.SetParent(viewer.transform);
            // The pack container holds an ArrivalSpot node, which no field here references.
            new GameObject("ArrivalSpot", typeof(RectTransform)).transform.SetParent(packs);
            Set(viewer, "stickerPackContainer", packs);
            // The pack template has Image, Sliceable and StickerPackView on one object; the view
            // holds the Sliceable.
            var pack = new GameObject("Pack", typeof(RectTransform)).AddComponent<Image>().gameObject.AddComponent<Sliceable>().gameObject.AddComponent<StickerPackView>();
            pack.transform.SetParent(prefabs.transform);
            Set(pack, "sliceable", pack.GetComponent<Sliceable>());
            var system = root.AddComponent<StickerPackViewSystem>();
            Set(Set(Set(system, "stickerPackViewer", viewer), "stickerPackViewPrefab", pack), "stickerViewManager", views);

            var worm = root.AddComponent<StickerWormManager>();
            // The worm node is written first and then read back through the Worm property to be
            // parented under the zone.
            Set(worm, "worm", new GameObject("Worm", typeof(RectTransform)).transform);
            worm.Worm.SetParent(zone.transform);
            var launcher = root.AddComponent<StickerZoneLauncher>();
            // The launcher gets the worm manager, the pack view system and the sticker view
            // manager, which all sit on the Zone object.
            Set(Set(Set(launcher, "stickerWormManager", worm), "stickerPackViewSystem", system), "stickerViewManager", views);
        }

        /// <summary>The place-value tool in negative (decimal) mode, with the keypad whose text the decimal input rewrites
        /// and Canvas/Write standing in for the control panel's Write toggle of the pipes' input style.</summary>
        private static void PlaceValueToolDecimal(Scene scene)
        {
            // Builds the whole place-value scene first, so the lookups below find its objects.
            PlaceValueTool(scene);
            // FindObjectOfType returns the installer that PlaceValueTool put on its SceneContext,
            // and its mode field is switched to Negative.
            Set(UnityEngine.Object.FindObjectOfType<TalreLin.School.Core.Tools.PlaceValueCube.Installers.PlaceValueCubeInstaller>(), "placeValueMode", TalreLin.School.Core.Tools.PlaceValueCube.Installers.PlaceValueMode.Negative);
            var pipeStyle = UnityEngine.Object.FindObjectOfType<TalreLin.School.Core.Menus.ControlPanel.ControlPanelInputPipeController>();
            // GameObject.Find locates the canvas that PlaceValueTool created. Write sets the pipe
            // controller's style to Write.
            Button("Write", GameObject.Find("Canvas").transform).onClick.AddListener(() => pipeStyle.SetStyle(TalreLin.School.Core.Menus.ControlPanel.ControlPanelInputPipeController.Style.Write));
            NumericalInput(UnityEngine.Camera.main);
            // The text overrider is a root object with no fields set here.
            new GameObject("InputTextOverrider").AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Controllers.PlaceValueInputTextOverrider>();
        }

        /// <summary>The place-value cube tool as an activity scene holds it (PlaceValue/...: pools of cubes named
        /// Cube_PLACE_N, the break, group and trade-up controllers, the readout Canvas/Readout/Units..Thousands), with the
        /// pipes Canvas/Pipes/Units..Thousands (a click spawns a cube of that place). A tap on a cube offers
        /// Canvas/Buttons/ButtonBreak(Clone); a drag of a unit across the others gathers them and, at ten or more, offers
        /// Canvas/Buttons/ButtonGroup(Clone).</summary>
        private static void PlaceValueTool(Scene scene)
        {
            // The installer is added below, with settings whose lists are still empty at that
            // point.
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            var settings = new TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityManager.Settings();
            var pools = new TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityPoolManager.Settings();
            var cubeSettings = new List<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityManager.Settings.Cube>();
            var poolSettings = new List<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityPoolManager.Settings.Pool>();
            // The lists are stored before they are filled. The settings keep these same List
            // objects, so the loop's additions show up through them.
            Set(settings, "settings", cubeSettings);
            Set(pools, "pools", poolSettings);
            var installer = context.gameObject.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Installers.PlaceValueCubeInstaller>();
            Set(Set(installer, "cubeSettings", settings), "poolSettings", pools);
            Camera();
            // Sets Camera.main's orthographic size to 8, in place of Camera()'s 5.
            UnityEngine.Camera.main.orthographicSize = 8;
            Transform canvas = Canvas();

            var prefabs = Prefabs();
            // Builds one cube template for a place. MeshRenderer, BoxCollider, Movable,
            // TransformPerspective and PlaceValueCube share one object, and the cube gets a field
            // for each.
            TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueCube Prefab(int place)
            {
                var cube = new GameObject("Cube").AddComponent<MeshRenderer>().gameObject.AddComponent<BoxCollider>().gameObject
                    .AddComponent<Movable>().gameObject.AddComponent<TalreLin.CameraPerspective.Scripts.TransformPerspective>().gameObject
                    .AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueCube>();
                cube.transform.SetParent(prefabs.transform);
                Set(cube, "place", place);
                Set(cube, "renderer", cube.GetComponent<MeshRenderer>());
                Set(cube, "collider", cube.GetComponent<BoxCollider>());
                Set(cube, "movable", cube.GetComponent<Movable>());
                Set(cube, "transformPerspective", cube.GetComponent<TalreLin.CameraPerspective.Scripts.TransformPerspective>());
                // The animation targets the cube's own transform, and Set returns the cube as the
                // template.
                return Set(cube, "animation", Set(cube.gameObject.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityAnimation>(), "targetSpace", cube.transform));
            }
            // Indexed by place from 0 to 3. Place 0 is yellow, 1 by 1 by 1, pool 1000; place 1 is
            // blue, 1 by 10 by 1, pool 100; place 2 is red, 10 by 10 by 1, pool 10; place 3 is
            // green, 10 by 10 by 10, pool 1.
            var colors = new[] { Color.yellow, Color.blue, Color.red, Color.green };
            var scales = new[] { new Vector3(1, 1, 1), new Vector3(1, 10, 1), new Vector3(10, 10, 1), new Vector3(10, 10, 10) };
            var sizes = new[] { 1000, 100, 10, 1 }; // what the spawner's cap (1000) allows of each place
            for (int place = 0; place <= 3; place++)
            {
                // Every place gets a hit distance of 1.5.
                cubeSettings.Add(new TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityManager.Settings.Cube { place = place, color = colors[place], scale = scales[place], hitDistance = 1.5f });
                poolSettings.Add(new TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityPoolManager.Settings.Pool { place = place, poolSize = sizes[place], prefab = Prefab(place) });
            }

            var buttons = new GameObject("Buttons", typeof(RectTransform)).transform;
            buttons.SetParent(canvas);
            var buttonPrefabs = new GameObject("Prefabs", typeof(RectTransform));
            buttonPrefabs.transform.SetParent(canvas);
            buttonPrefabs.SetActive(false);
            // Makes a button template under the inactive holder, with a CanvasGroup and a 5-second
            // QuickTimeButton that holds both.
            TalreLin.School.Core.Tools.PlaceValueCube.View.QuickTimeButton Confirm(string name)
            {
                Button button = Button(name, buttonPrefabs.transform);
                button.gameObject.AddComponent<CanvasGroup>();
                var timed = Set(button.gameObject.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.View.QuickTimeButton>(), "button", button);
                return Set(Set(timed, "duration", 5f), "canvasGroup", button.GetComponent<CanvasGroup>());
            }

            var tool = new GameObject("PlaceValue");
            // Entity naming is switched on in the pool manager. The entity manager holds the pool
            // manager.
            var poolManager = Set(tool.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityPoolManager>(), "nameEntities", true);
            var manager = Set(tool.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityManager>(), "poolManager", poolManager);
            tool.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Controllers.PlaceValueEntityEventSystem>();
            Set(tool.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Controllers.PlaceValueEntityColorManager>(), "entityManager", manager);
            // Adds a component of type T to a new named object under the parent and returns the
            // component.
            T Part<T>(string name, Transform parent) where T : Component
            {
                var part = new GameObject(name).AddComponent<T>();
                part.transform.SetParent(parent);
                return part;
            }
            // The perspective component goes on the main camera, and the upscaler and downscaler
            // both hold it.
            var perspective = UnityEngine.Camera.main.gameObject.AddComponent<TalreLin.CameraPerspective.Scripts.CameraPerspective>();
            var animator = Set(Part<TalreLin.School.Core.Tools.PlaceValueCube.Controllers.PlaceValueEntityAnimator>("Animator", tool.transform), "manager", manager);
            var model = Part<TalreLin.School.Core.Tools.PlaceValueCube.Model.PlaceValueNumberModel>("NumberModel", tool.transform);
            var grouper = Set(Part<TalreLin.School.Core.Tools.PlaceValueCube.Controllers.PlaceValueEntityGrouper>("Grouper", tool.transform), "entityManager", manager);
            // The upscaler sits under the grouper and uses ButtonGroup as its confirm template.
            var upscaler = Part<TalreLin.School.Core.Tools.PlaceValueCube.Controllers.PlaceValueEntityUpscaler>("Upscaler", grouper.transform);
            Set(Set(Set(upscaler, "grouper", grouper), "entityManager", manager), "entityAnimator", animator);
            Set(Set(Set(upscaler, "upscalerViewPrefab", Confirm("ButtonGroup")), "upscalerViewContainer", buttons), "perspectiveCamera", perspective);
            Set(Part<TalreLin.School.Core.Tools.PlaceValueCube.View.PlaceValueGrouperPointerEffectController>("PointerEffect", grouper.transform), "camera", UnityEngine.Camera.main);
            var downscaler = Part<TalreLin.School.Core.Tools.PlaceValueCube.Controllers.PlaceValueEntityDownscaler>("Downscaler", tool.transform);
            // The downscaler runs in Contextual mode and uses ButtonBreak as its template, in the
            // same Buttons container.
            Set(Set(Set(downscaler, "entityManager", manager), "grouper", grouper), "mode", TalreLin.School.Core.Tools.PlaceValueCube.Controllers.PlaceValueEntityDownscaler.Mode.Contextual);
            Set(Set(Set(downscaler, "contextualButtonPrefab", Confirm("ButtonBreak")), "contextualButtonContainer", buttons), "perspectiveCamera", perspective);

            var readout = new GameObject("Readout", typeof(RectTransform)).AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.View.PlaceValueNumberCountView>();
            readout.transform.SetParent(canvas);
            var texts = new List<Text>();
            foreach (string name in new[] { "Units", "Tens", "Hundreds", "Thousands" })
                texts.Add(Label(name, readout.transform));
            // The four place texts go in order from units to thousands. The place label texts list
            // is empty.
            Set(Set(Set(readout, "placeValueTexts", texts), "placeLabelTexts", new List<Text>()), "placeLabel", Label("Label", readout.transform));
            // The view controller and the localizer share one list, which holds only the readout.
            var views = new List<TalreLin.School.Core.Tools.PlaceValueCube.View.PlaceValueNumberView> { readout };
            Set(Set(Part<TalreLin.School.Core.Tools.PlaceValueCube.View.PlaceValueNumberViewController>("NumberView", tool.transform), "views", views), "model", model);
            Set(Part<TalreLin.School.Core.Tools.PlaceValueCube.View.PlaceValueNumberViewLocalizer>("NumberViewLocalizer", tool.transform), "views", views);


            // The pipes (Canvas/Pipes/Units..Thousands) spawn cubes through the cubes' spawner controller (cap 1000); over
            // the cap the choice dialog tells what is left.
            var pipeStyle = new GameObject("InputPipe").AddComponent<TalreLin.School.Core.Menus.ControlPanel.ControlPanelInputPipeController>();
            // The pipe controller is bound in the scene with the binding's default type.
            pipeStyle.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { pipeStyle };
            // The dialog manager is bound by its interfaces so the cap message can be shown.
            Dialogs(canvas);
            var spawner = Set(Part<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntitySpawner>("Spawner", tool.transform), "entityManager", manager);
            // The spawner's cap is 1000, which matches the unit pool's size.
            Set(Set(spawner, "settings", new TalreLin.School.Core.Tools.EntitySystem.Spawner.EntitySpawnerBase.Settings { max = 1000 }), "scaleSmoothTime", 0.05f);
            var spawnerController = Part<TalreLin.School.Core.Tools.PlaceValueCube.View.PlaceValueEntitySpawnerController>("SpawnerController", tool.transform);
            Set(Set(Set(spawnerController, "camera", UnityEngine.Camera.main), "spawner", spawner), "model", model);
            var pipes = new GameObject("Pipes", typeof(RectTransform)).transform;
            pipes.SetParent(canvas);
            string[] places = { "Units", "Tens", "Hundreds", "Thousands" };
            // One pipe per place, named from places. Each holds its place number and an Input
            // field typed through the numeric keypad.
            for (int place = 0; place <= 3; place++)
            {
                Button pipe = Button(places[place], pipes);
                var pipeButton = Set(Set(pipe.gameObject.AddComponent<TalreLin.School.Core.Tools.Pipes2D.PipeButton>(), "button", pipe), "place", place);
                Set(Set(pipeButton, "input", Field("Input", pipe.transform)), "useNumericalInput", true);
            }
        }

        /// <summary>A pipe that spawns valuables as an activity scene holds it: Canvas/Pipe (a click spawns the number written
        /// in Canvas/Pipe/Input) over the spawner controller, the spawner (cap 10) and the valuables' manager (Spawn/...),
        /// with the choice dialog Canvas/Dialogs/Choice bound in the scene.</summary>
        private static void ToolSpawn(Scene scene)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            var settings = new TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityManager.Settings();
            var pools = new TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityPoolManager.Settings();
            // One cube setting for place 0 at unit scale. The pools list is empty.
            Set(settings, "settings", new List<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityManager.Settings.Cube>
                { new TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityManager.Settings.Cube { place = 0, scale = Vector3.one } });
            Set(pools, "pools", new List<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueEntityPoolManager.Settings.Pool>());
            var installer = context.gameObject.AddComponent<TalreLin.School.Core.Tools.PlaceValueCube.Installers.PlaceValueCubeInstaller>();
            Set(Set(installer, "cubeSettings", settings), "poolSettings", pools);
            var pipeStyle = new GameObject("InputPipe").AddComponent<TalreLin.School.Core.Menus.ControlPanel.ControlPanelInputPipeController>();
            // Bound in the scene with the binding's default type.
            pipeStyle.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { pipeStyle };
            Camera();
            Transform canvas = Canvas();

            Dialogs(canvas);

            var prefabs = Prefabs();
            // The valuable template is under the inactive holder, and the spawner controller
            // copies it as output.
            var valuable = new GameObject("Valuable").AddComponent<TalreLin.School.Core.Valuables.Scripts.Valuable>();
            valuable.transform.SetParent(prefabs.transform);

            var tool = new GameObject("Spawn");
            // The slicer shares the Spawn object and is held by the valuables' manager.
            var manager = Set(tool.AddComponent<TalreLin.School.Core.Tools.EntitySystem.ValuableEntityManager>(), "numsSlicer", tool.AddComponent<TalreLin.School.Core.Tools.Nums.Scripts.NumsSlicer>());
            var spawner = Set(tool.AddComponent<TalreLin.School.Core.Tools.EntitySystem.Spawner.EntitySpawner>(), "entityManager", manager);
            // The cap is 10, the scale duration 0.05 and the smooth time 0.2, all on one chain.
            Set(Set(Set(spawner, "settings", new TalreLin.School.Core.Tools.EntitySystem.Spawner.EntitySpawnerBase.Settings { max = 10 }), "scaleDuration", 0.05f), "scaleSmoothTime", 0.2f);
            var controller = tool.AddComponent<TalreLin.School.Core.Tools.EntitySystem.ViewController.ValuableEntitySpawnerController>();
            Set(Set(Set(controller, "camera", UnityEngine.Camera.main), "spawner", spawner), "outputPrefab", valuable);

            Button pipe = Button("Pipe", canvas);
            InputField input = Field("Input", pipe.transform);
            // The pipe holds its button and input, and typing goes through the numeric keypad.
            var pipeButton = pipe.gameObject.AddComponent<TalreLin.School.Core.Tools.Pipes2D.PipeButton>();
            Set(Set(Set(pipeButton, "button", pipe), "input", input), "useNumericalInput", true);
        }

        /// <summary>The user dialogs' manager (Canvas/Dialogs) with its choice dialog (Dialogs/Choice: title, message, okButton,
        /// cancelButton), hidden until asked.</summary>
        private static TalreLin.AccountServices.UserDialog.UserDialogManager ChoiceDialogs(Transform canvas)
        {
            var dialogs = new GameObject("Dialogs").AddComponent<TalreLin.AccountServices.UserDialog.UserDialogManager>();
            dialogs.transform.SetParent(canvas);
            // The choice dialog starts hidden; only its invisibleOnStart field is set here.
            var choice = new GameObject("Choice").AddComponent<CanvasGroup>().gameObject.AddComponent<TalreLin.AccountServices.UserDialog.Choice.ChoiceUserDialog>();
            Set(choice, "invisibleOnStart", true);
            choice.transform.SetParent(dialogs.transform);
            return dialogs;
        }

        /// <summary>The scene's dialogs (Canvas/Dialogs, bound in the scene) with their choice dialog Canvas/Dialogs/Choice.</summary>
        private static void Dialogs(Transform canvas)
        {
            var dialogs = ChoiceDialogs(canvas);
            var dialogBinding = dialogs.gameObject.AddComponent<ZenjectBinding>();
            dialogBinding.Components = new Component[] { dialogs };
            // AllInterfaces binds the manager under the interfaces it implements but not under its
            // own class.
            dialogBinding.BindType = ZenjectBinding.BindTypes.AllInterfaces;
        }

        /// <summary>An activity's home button: back to the hub, under the profile's context.</summary>
        private static void HomeButton(Transform canvas)
        {
            Button button = Button("ButtonHome", canvas);
            // The loader's sceneName is the hub's scene name, and its Load method is the click
            // handler.
            var loader = Set(button.gameObject.AddComponent<SceneContextMonoLoader>(), "sceneName", "ScHubProgression");
            button.onClick.AddListener(loader.Load);
        }

        /// <summary>The inactive holder of a scene's prefabs (copied by the scene's code, never shown themselves).</summary>
        private static GameObject Prefabs()
        {
            // A root object with no parent, deactivated so that what is put under it stays a
            // template.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            return prefabs;
        }

        /// <summary>The product's stored config of an activity's curriculum entry (its "Default" configuration), which the
        /// activity's config manager finds; its default asset is the same file.</summary>
        private static TextAsset StoredConfig(string activity) => Resources.Load<TextAsset>("Year3/LD/" + activity + "_Default");

        /// <summary>
        /// A SceneContext with no contract or parent names.
        /// </summary>
        private static void SceneContext()
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
        }

        private static void Camera()
        {
            // The camera is orthographic with size 5, so it sees 10 units from top to bottom, and
            // it sits at z -10 looking toward the origin.
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5;
            camera.transform.position = new Vector3(0, 0, -10);
        }

        private static Transform Canvas()
        {
            // An overlay canvas with a raycaster. Each call also adds an EventSystem at the root,
            // so a scene that calls Canvas() twice gets two.
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            return canvas.transform;
        }

        /// <summary>A blank object under the parent, at its origin.</summary>
        private static GameObject Child(string name, Transform parent)
        {
            // Parenting with false keeps the local position at zero, so the child sits on its
            // parent's origin.
            var child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child;
        }

        private static GameObject Sprite(string name, Transform parent)
        {
            var sprite = new GameObject(name).AddComponent<SpriteRenderer>();
            // Parenting keeps the world position, so the sprite stays at the world origin. Under
            // the lab at -6,0,0 it ends up with a local position of 6,0,0.
            sprite.transform.SetParent(parent);
            return sprite.gameObject;
        }

        private static Transform Panel(string name, Transform parent)
        {
            var panel = new GameObject(name).AddComponent<Image>();
            panel.transform.SetParent(parent);
            // Every panel starts inactive. Callers that need it shown turn it back on, as the
            // sticker pages do.
            panel.gameObject.SetActive(false);
            return panel.transform;
        }

        private static Text Label(string name, Transform parent)
        {
            // A plain Text with no font or content set.
            var label = new GameObject(name).AddComponent<Text>();
            label.transform.SetParent(parent);
            return label;
        }

        private static Button Button(string name, Transform parent)
        {
            // The Image is added first so the button has a graphic for the raycaster to hit.
            var button = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<Button>();
            button.transform.SetParent(parent);
            return button;
        }

        /// <summary>A held control: an EventTrigger calling down on pointer down and up on pointer up.</summary>
        private static void Pad(string name, Transform parent, Action down, Action up)
        {
            var trigger = new GameObject(name).AddComponent<Image>().gameObject.AddComponent<EventTrigger>();
            trigger.transform.SetParent(parent);
            // The press entry is added before the release entry.
            trigger.triggers.Add(Entry(EventTriggerType.PointerDown, down));
            trigger.triggers.Add(Entry(EventTriggerType.PointerUp, up));
        }

        private static EventTrigger.Entry Entry(EventTriggerType type, Action action)
        {
            // Each entry gets its own new callback event.
            var entry = new EventTrigger.Entry { eventID = type, callback = new EventTrigger.TriggerEvent() };
            // The event data is dropped, and the action runs with no arguments.
            entry.callback.AddListener(data => action());
            return entry;
        }
    }
}
