using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Tools.BitmapDrawing.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Player
{
    /// <summary>The utilities' scenes: the dice table, the word problem, the MultWario HUD and the small tools that only a prefab
    /// or an activity holds (quick-time buttons, zoom and pan, value selectors, digit box, tree view, window components), each
    /// with the data it reads.</summary>
    public static partial class Scenes
    {
        private static void RegisterUtilities()
        {
            SceneTable.Register("ScDice", Dice);
            SceneTable.Register("ScWordProblem", WordProblem);
            SceneTable.Register("ScMultWarioHud", MultWarioHud);
            SceneTable.Register("ScQuickTimeButtons", QuickTimeButtons);
            SceneTable.Register("ScZoomPan", ZoomPan);
            SceneTable.Register("ScValueSelectors", ValueSelectors);
            SceneTable.Register("ScDigitRecognition", DigitRecognition);
            SceneTable.Register("ScTreeView", TreeView);
            SceneTable.Register("ScWindow", Window);
        }

        /// <summary>The dice table seen from above: the table (Table) inside its walls, the dice's main and controller (Dice),
        /// the add-dice menu (Canvas/ButtonMenu opens Canvas/Menu, whose Content gets a spawner per bundle: a six-sided die and
        /// a big one) and the remove toggle (Canvas/ToggleRemove). Added dice are copies of the prefabs at the root (D6(Clone)).</summary>
        private static void Dice(Scene scene)
        {
            SceneContext();
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5;
            camera.transform.position = new Vector3(0, 10, 0);
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            var table = new GameObject("Table").AddComponent<BoxCollider>();
            table.transform.position = new Vector3(0, -0.5f, 0);
            table.transform.localScale = new Vector3(8, 1, 8);
            var scaler = new GameObject("Walls").AddComponent<VALROVIA.Dice.WallScaler>();
            scaler.spaceSize = new Vector3(4, 1, 4);
            foreach (string name in new[] { "leftWall", "rightWall", "backWall", "frontWall" })
            {
                var wall = new GameObject(name).transform;
                wall.SetParent(scaler.transform);
                Set(scaler, name, wall);
            }

            var prefabs = Prefabs();
            VALROVIA.Dice.Dice Die(string name, float size)
            {
                var die = new GameObject(name).AddComponent<Rigidbody>().gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<VALROVIA.Dice.Dice>();
                die.transform.SetParent(prefabs.transform);
                die.transform.localScale = Vector3.one * size;
                var mark = new GameObject("EditMark");
                mark.transform.SetParent(die.transform);
                return Set(die, "editMark", mark);
            }
            var spawner = Button("DiceSpawner", prefabs.transform).gameObject.AddComponent<VALROVIA.Dice.DiceSpawner>();
            Set(Set(spawner, "nameText", Label("Name", spawner.transform)), "diceImage", Image("Image", spawner.transform));
            VALROVIA.Dice.DiceSpawnerBundle Bundle(string name, VALROVIA.Dice.Dice die)
            {
                var bundle = ScriptableObject.CreateInstance<VALROVIA.Dice.DiceSpawnerBundle>();
                bundle.diceName = name;
                bundle.dicePrefab = die;
                return bundle;
            }

            Transform canvas = Canvas();
            var ui = new GameObject("DiceUI").AddComponent<VALROVIA.Dice.DiceUI>();
            ui.transform.SetParent(canvas);
            var menu = new GameObject("Menu", typeof(RectTransform));
            menu.transform.SetParent(canvas);
            var content = new GameObject("Content", typeof(RectTransform));
            content.transform.SetParent(menu.transform);
            var spawners = Set(content.AddComponent<VALROVIA.Dice.SpawnerMenu>(), "spawnerPrefab", spawner);
            Set(Set(spawners, "content", content.transform), "spawnerBundles", new[] { Bundle("Six", Die("D6", 1)), Bundle("Big six", Die("BigD6", 1.5f)) });
            Set(Set(ui, "addDiceMenuRect", menu.transform), "removeDiceToggle", Toggle("ToggleRemove", canvas, false));
            Button("ButtonMenu", canvas).onClick.AddListener(ui.OnClickShowDiceMenu);
            // At the screen's edges, off the table: the toggle top left, the button top right, the menu a strip just past the
            // right edge (DiceUI slides it 100 in).
            foreach (var (name, anchor, position) in new[] { ("ToggleRemove", new Vector2(0, 1), new Vector2(20, -20)), ("ButtonMenu", Vector2.one, new Vector2(-20, -20)) })
            {
                var rect = (RectTransform)canvas.Find(name);
                rect.anchorMin = rect.anchorMax = rect.pivot = anchor;
                rect.anchoredPosition = position;
            }
            var strip = (RectTransform)menu.transform;
            strip.anchorMin = Vector2.right;
            strip.anchorMax = Vector2.one;
            strip.pivot = new Vector2(0, 0.5f);
            strip.sizeDelta = new Vector2(100, 0);

            var main = new GameObject("Dice").AddComponent<VALROVIA.Dice.DiceMain>();
            Set(Set(main, "diceUI", ui), "scaler", scaler);
            Set(main.gameObject.AddComponent<VALROVIA.Dice.DiceController>(), "diceUI", ui);
            main.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { main };
        }

        /// <summary>The word-problem board: a canvas of the camera (Board, one unit a screen pixel) with the tile and bracket
        /// spawners (Board/TileSpawner, Board/BracketSpawner: a press makes one and drags it), the tiles (Board/Tiles/Tile(Clone),
        /// Bracket(Clone)), the tile editor (Board/TileEditor: Value, Name, Parts, ButtonOk) and the solver button
        /// (Board/ButtonSolver); the board's main, controller and sound on one object (WordProblem), the prefabs bound by the
        /// board's installer.</summary>
        private static void WordProblem(Scene scene)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            Camera();
            var board = new GameObject("Board", typeof(RectTransform)).AddComponent<Canvas>();
            board.renderMode = RenderMode.ScreenSpaceCamera;
            board.worldCamera = UnityEngine.Camera.main;
            board.planeDistance = 10;
            board.gameObject.AddComponent<GraphicRaycaster>();
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            RectTransform Rect(string name, Transform parent, Vector2 position, Vector2 size)
            {
                var rect = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
                rect.SetParent(parent, false);
                rect.anchoredPosition = position;
                rect.sizeDelta = size;
                return rect;
            }
            T Control<T>(string name, Transform parent, Vector2 position) where T : Component
            {
                return Rect(name, parent, position, new Vector2(160, 50)).gameObject.AddComponent<Image>().gameObject.AddComponent<T>();
            }
            BoxCollider2D Pad2D(string name, Transform parent, Vector2 position, Vector2 size)
            {
                var pad = Rect(name, parent, position, size).gameObject.AddComponent<Image>().gameObject.AddComponent<BoxCollider2D>();
                pad.size = size;
                return pad;
            }

            var prefabs = Prefabs();
            T Tile<T>(string name, Vector2 size) where T : VALROVIA.WordProblem.ValueTileBase
            {
                var collider = Pad2D(name, prefabs.transform, Vector2.zero, size);
                var label = Rect("Label", collider.transform, Vector2.zero, size).gameObject.AddComponent<Text>().gameObject.AddComponent<Animator>().gameObject.AddComponent<VALROVIA.WordProblem.ShakeText>();
                var tile = collider.gameObject.AddComponent<T>();
                return Set(Set(Set(tile, "label", label), "image", collider.GetComponent<Image>()), "hitBox", collider);
            }
            var settings = new VALROVIA.WordProblem.WorldProblemMain.Settings
            {
                tilePrefab = Tile<VALROVIA.WordProblem.ValueTile>("Tile", new Vector2(200, 60)),
                bracketPrefab = Tile<VALROVIA.WordProblem.ValueBracket>("Bracket", new Vector2(400, 40)),
                tileGroupPrefab = Rect("Group", prefabs.transform, Vector2.zero, Vector2.zero).gameObject.AddComponent<VALROVIA.WordProblem.ValueTileGroup>()
            };
            Set(context.gameObject.AddComponent<VALROVIA.WordProblem.WordProblemInstaller>(), "settings", settings);

            var ui = board.gameObject.AddComponent<VALROVIA.WordProblem.WorldProblemUI>();
            Set(ui, "solverButton", Control<Button>("ButtonSolver", board.transform, new Vector2(700, 450)));
            var tiles = Rect("Tiles", board.transform, Vector2.zero, Vector2.zero);
            var groups = Rect("Groups", board.transform, Vector2.zero, Vector2.zero);
            var ghosts = new VALROVIA.WordProblem.LinkTileGhost[2];
            for (int i = 0; i < ghosts.Length; i++)
            {
                ghosts[i] = Rect("Ghost" + i, board.transform, Vector2.zero, new Vector2(0, 60)).gameObject.AddComponent<Image>().gameObject.AddComponent<VALROVIA.WordProblem.LinkTileGhost>();
                Set(Set(ghosts[i], "colorDefault", new Color(1, 1, 1, 0.5f)), "colorDisable", Color.red);
                Set(ghosts[i], "errorSign", Rect("ErrorSign", ghosts[i].transform, Vector2.zero, new Vector2(40, 40)).gameObject.AddComponent<Image>());
            }
            var editor = Pad2D("TileEditor", board.transform, new Vector2(600, -350), new Vector2(500, 300)).gameObject.AddComponent<VALROVIA.WordProblem.TileValueEditor>();
            Set(Set(editor, "valueField", Control<InputField>("Value", editor.transform, new Vector2(0, 90))), "nameField", Control<InputField>("Name", editor.transform, new Vector2(0, 30)));
            Set(Set(editor, "partsField", Control<InputField>("Parts", editor.transform, new Vector2(0, -30))), "okButton", Control<Button>("ButtonOk", editor.transform, new Vector2(0, -90)));
            var groupEditor = Rect("GroupEditor", board.transform, new Vector2(600, 350), new Vector2(300, 100)).gameObject.AddComponent<VALROVIA.WordProblem.TileGroupEditor>();

            var trail = new GameObject("SliceTrail").AddComponent<TrailRenderer>().gameObject.AddComponent<AudioSource>().gameObject.AddComponent<VALROVIA.WordProblem.SliceTrail>();
            new GameObject("Spark").AddComponent<ParticleSystem>().transform.SetParent(trail.transform);

            var main = new GameObject("WordProblem").AddComponent<AudioSource>().gameObject.AddComponent<VALROVIA.WordProblem.WorldProblemMain>();
            Set(Set(main, "linkTileGhosts", ghosts), "tileEditor", editor);
            Set(Set(Set(main, "groupEditor", groupEditor), "tileParent", tiles), "tileGroupParent", groups);
            main.gameObject.AddComponent<VALROVIA.WordProblem.SoundMain>();
            var controller = main.gameObject.AddComponent<VALROVIA.WordProblem.WordProblemController>();
            Set(Set(controller, "tileSpawner", Pad2D("TileSpawner", board.transform, new Vector2(-700, 400), new Vector2(200, 60)).transform), "sliceTrail", trail);
            Set(controller, "bracketSpawner", Pad2D("BracketSpawner", board.transform, new Vector2(-700, 300), new Vector2(200, 40)).transform);
        }

        /// <summary>The police-chase HUD of MultWario (Canvas/SuperPolice: Table, Cars, Score, NumberLine, WantedNumbers, GameComplete)
        /// with the round buttons its game would press (its game manager is not in the repo): Canvas/ButtonRound starts a round of the
        /// 3 times table with 3 cars and the twelve multiples shown in the centre then hidden on the line, ButtonMiss takes a car
        /// and marks 9 missed, ButtonHit scores and marks 6 found, ButtonWin ends the game.</summary>
        private static void MultWarioHud(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            var hud = new GameObject("SuperPolice", typeof(RectTransform)).AddComponent<VALROVIA.MultWario.SuperPolice.SuperPolice_UI>();
            hud.transform.SetParent(canvas);
            RectTransform Group(string name)
            {
                var group = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
                group.SetParent(hud.transform, false);
                return group;
            }
            var prefabs = Prefabs();
            var car = new GameObject("Car", typeof(RectTransform)).AddComponent<Image>();
            car.transform.SetParent(prefabs.transform);
            new GameObject("Smoke").AddComponent<ParticleSystem>().transform.SetParent(car.transform);
            var number = new GameObject("Number", typeof(RectTransform)).AddComponent<Animator>().gameObject.AddComponent<VALROVIA.MultWario.SuperPolice.SuperPolice_NumberLineNum>();
            number.transform.SetParent(prefabs.transform);
            Set(Set(number, "numberText", Label("Text", number.transform)), "animator", number.GetComponent<Animator>());

            var complete = Group("GameComplete");
            Label("Text", complete);
            Set(Set(hud, "myAnimator", Group("DayNight").gameObject.AddComponent<Animator>()), "remindAnimator", Group("Remind").gameObject.AddComponent<Animator>());
            Set(Set(hud, "p_GameComplete", complete.gameObject), "text_TableNumber", Label("Table", hud.transform));
            Set(Set(hud, "playerUI", Group("PlayerUI").gameObject), "p_carCountCar", car.gameObject);
            Set(Set(hud, "carCountGroup", Group("Cars")), "numberLineGroup", Group("NumberLine"));
            Set(Set(hud, "wantedNumbersGroup", Group("WantedNumbers")), "p_numberLineNumber", number.gameObject);
            Set(hud, "textScore", Label("Score", hud.transform));

            Button("ButtonRound", canvas).onClick.AddListener(() =>
            {
                hud.InitUI();
                hud.SetTableNumber(3);
                hud.SetCarCount(3);
                hud.CreateNumberLineNumbers(3);
                hud.SetupNumberLine(1, 12, true, true);
            });
            Button("ButtonMiss", canvas).onClick.AddListener(() =>
            {
                hud.ReducePoliceCarCount();
                hud.PlayMissNumberFeedback(9);
            });
            Button("ButtonHit", canvas).onClick.AddListener(() =>
            {
                hud.AddScore(1);
                hud.PlayCorrectNumberFeedback(6);
            });
            Button("ButtonWin", canvas).onClick.AddListener(hud.GameComplete);
        }

        /// <summary>Two timed confirm buttons launched on start as their prefab sets them (Canvas/Confirm: 4 s, a click confirms it;
        /// Canvas/Ignored: 1 s after a 0.5 s delay, left to fade out and time out).</summary>
        private static void QuickTimeButtons(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            TalreLin.School.Utilities.QuickTimeButton.QuickTimeButtonCanvas Timed(string name, float duration, float delay)
            {
                Button button = Button(name, canvas);
                var timed = button.gameObject.AddComponent<TalreLin.School.Utilities.QuickTimeButton.QuickTimeButtonCanvas>();
                Set(Set(Set(timed, "duration", duration), "delayBeforeFadingOut", delay), "launchOnStart", true);
                Set(Set(timed, "animator", button.gameObject.AddComponent<Animator>()), "canvasGroup", button.gameObject.AddComponent<CanvasGroup>());
                button.onClick.AddListener(timed.Success);
                return timed;
            }
            Timed("Confirm", 4f, 0f);
            Timed("Ignored", 1f, 0.5f);
        }

        /// <summary>A map under a camera that zooms with the keypad's plus and minus and the mouse wheel (view half-height 2 to 8) and
        /// a map that the arrow keys scroll (Map, within -3..3), with a picture the zoom slider scales (Canvas/Zoom: Slider,
        /// ButtonZoomIn, ButtonZoomOut, Picture; 1 to 3 times), as an activity's camera and canvas hold them.</summary>
        private static void ZoomPan(Scene scene)
        {
            SceneContext();
            Camera();
            var camera = UnityEngine.Camera.main.gameObject;
            Set(Set(camera.AddComponent<TalreLin.School.Utilities.Zoom.KeyBoardZoom>(), "m_ZoomMax", 2f), "m_ZooMin", 8f);
            Set(camera.GetComponent<TalreLin.School.Utilities.Zoom.KeyBoardZoom>(), "m_LKeyIn", new List<KeyCode> { KeyCode.KeypadPlus });
            Set(camera.GetComponent<TalreLin.School.Utilities.Zoom.KeyBoardZoom>(), "m_LKeyOut", new List<KeyCode> { KeyCode.KeypadMinus });
            camera.GetComponent<TalreLin.School.Utilities.Zoom.KeyBoardZoom>().m_Step = 0.5f;
            Set(Set(camera.AddComponent<TalreLin.School.Utilities.Zoom.MouseWheelZoom>(), "m_ZoomMax", 2f), "m_ZooMin", 8f);

            var map = Sprite("Map", null);
            var scroll = camera.AddComponent<TalreLin.School.Utilities.Scroll.ScrollKeyBoard>();
            Set(Set(scroll, "m_GoToScroll", map), "m_Born", new Vector3(1, 1, 0));
            Set(Set(scroll, "m_BornMin", new Vector3(-3, -3, 0)), "m_BornMax", new Vector3(3, 3, 0));
            Set(Set(scroll, "m_LKeyXP", new List<KeyCode> { KeyCode.RightArrow }), "m_LKeyXN", new List<KeyCode> { KeyCode.LeftArrow });
            Set(Set(scroll, "m_LKeyYP", new List<KeyCode> { KeyCode.UpArrow }), "m_LKeyYN", new List<KeyCode> { KeyCode.DownArrow });

            Transform canvas = Canvas();
            var zoom = new GameObject("Zoom", typeof(RectTransform)).AddComponent<TalreLin.School.Utilities.ZoomSlider>();
            zoom.transform.SetParent(canvas);
            var slider = new GameObject("Slider").AddComponent<Image>().gameObject.AddComponent<Slider>();
            slider.transform.SetParent(zoom.transform);
            Set(Set(zoom, "slider", slider), "zoomedContent", Image("Picture", zoom.transform).transform);
            Set(Set(zoom, "zoomInButton", Button("ButtonZoomIn", zoom.transform)), "zoomOutButton", Button("ButtonZoomOut", zoom.transform));
        }

        /// <summary>Four tiles a tap cycles through their values and pictures (Lamp: off/on, Digit: 1/2/3, Word: cat/dog, Paint:
        /// red/green/blue), each writing its new value on its label (Canvas/LampValue, DigitValue, WordValue, PaintValue) as their
        /// prefabs' events are wired.</summary>
        private static void ValueSelectors(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            float x = -3;
            T Selector<T, V>(string name, params V[] values) where T : TalreLin.School.Utilities.Touchables.TouchableValueSelector<V>
            {
                var tile = new GameObject(name).AddComponent<MeshRenderer>().gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<T>();
                tile.transform.position = new Vector3(x, 0, 0);
                x += 2;
                tile.m_LValue = new List<V>(values);
                tile.m_LTexture = values.Select(v => Resources.Load<Texture2D>(name + "/" + v)).ToList();
                return Set(tile, "m_Rnd", tile.GetComponent<MeshRenderer>());
            }
            Text Shown(string name) => Label(name + "Value", canvas);
            var lamp = Selector<TalreLin.School.Utilities.Touchables.TouchableBoolSelector, bool>("Lamp", false, true);
            lamp.m_EvtBool = new Eventbool();
            lamp.m_EvtBool.AddListener(Shown("Lamp").SetText);
            var digit = Selector<TalreLin.School.Utilities.Touchables.TouchableIntSelector, int>("Digit", 1, 2, 3);
            digit.m_EvtInt = new EventInt();
            digit.m_EvtInt.AddListener(Shown("Digit").SetText);
            var word = Selector<TalreLin.School.Utilities.Touchables.TouchableStringSelector, string>("Word", "cat", "dog");
            word.m_EvtSz = new EventString();
            word.m_EvtSz.AddListener(Shown("Word").SetText);
            var paint = Selector<TalreLin.School.Utilities.Touchables.TouchableColorSelector, Color>("Paint", Color.red, Color.green, Color.blue);
            paint.m_EvtColor = new EventColor();
            paint.m_EvtColor.AddListener(Shown("Paint").SetText);
        }

        private static void SetText<V>(this Text text, V value)
        {
            text.text = value.ToString();
        }

        /// <summary>A box to write a digit in (Drawing, 8 units square) and its recognizer, given the digit model by the scene's model
        /// installer: Canvas/ButtonRecognize hands the drawing to it and writes the digit read in Canvas/Digit.</summary>
        private static void DigitRecognition(Scene scene)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            var model = ScriptableObject.CreateInstance<Unity.Barracuda.NNModel>();
            model.name = "DigitRecognition";
            Set(context.gameObject.AddComponent<TalreLin.School.Utilities.NumberRecognitionBoxModelInjector.BarracudaModelInstaller>(), "model", model);
            Camera();
            Transform canvas = Canvas();
            var area = new GameObject("Drawing").AddComponent<MeshRenderer>();
            area.transform.localScale = new Vector3(8, 8, 1);
            area.gameObject.AddComponent<BoxCollider>();
            var drawingArea = Set(area.gameObject.AddComponent<BitmapDrawingAreaMeshRenderer>(), "areaRenderer", area);
            var engine = area.gameObject.AddComponent<BitmapDrawingToolSignal>();
            engine.UndoStatusChanged = new UnityEngine.Events.UnityEvent();
            engine.brushSize = 40;
            engine.brushColor = Color.black;
            Set(Set(engine, "dragClickDetector", area.gameObject.AddComponent<DragClickDetector>()), "drawingArea", drawingArea);

            var recognizer = new GameObject("Recognizer").AddComponent<TalreLin.NumberRecognitionBox.NumberRecognizer.NumberRecognizerBarracuda>();
            Set(recognizer.gameObject.AddComponent<TalreLin.School.Utilities.NumberRecognitionBoxModelInjector.BarracudaModelSetter>(), "recognizerBarracuda", recognizer);
            Text digit = Label("Digit", canvas);
            Button("ButtonRecognize", canvas).onClick.AddListener(() => digit.text = recognizer.Recognize(engine.TextureImageToDraw).ToString());
        }

        /// <summary>The product context's resource bundles (the product's data by product-templated paths), each bound by its name.</summary>
        private static TalreLin.School.Utilities.ResourceAsset.ResourceBundleInstaller ResourceBundles() =>
            Resources.Load<TalreLin.School.Utilities.ResourceAsset.ResourceBundleInstaller>("ResourceBundles/ResourceBundleInstaller");

        /// <summary>The product's curriculum as a tree of tick boxes (Canvas/Node(Clone): the product, its themes, their sessions and
        /// their activities, each node with its Name, Selected toggle, Arrow button opening or closing it and its Children), built
        /// from the curriculum asset by the tree view builder, all closed.</summary>
        private static void TreeView(Scene scene)
        {
            SceneContext();
            Camera();
            Transform canvas = Canvas();
            var curriculum = Resources.Load<TalreLin.School.Core.Curriculum.ScriptableCurriculum>("Year3/Curriculum");
            TalreLin.School.Utilities.UITree.TreeElement Node(string name, TalreLin.School.Utilities.UITree.TreeElement parent)
            {
                var node = new TalreLin.School.Utilities.UITree.TreeElement();
                node.SetName(name);
                parent?.AddChild(node);
                return node;
            }
            var root = Node("Year3", null);
            foreach (var theme in curriculum.Themes)
            {
                var themeNode = Node(theme.Name, root);
                foreach (var session in theme.Sessions)
                {
                    var sessionNode = Node(session.Name, themeNode);
                    foreach (var activity in session.Activities) Node(activity.Name, sessionNode);
                }
            }

            var prefabs = new GameObject("Prefabs", typeof(RectTransform));
            prefabs.transform.SetParent(canvas);
            prefabs.SetActive(false);
            var view = new GameObject("Node", typeof(RectTransform)).AddComponent<VerticalLayoutGroup>().gameObject.AddComponent<TalreLin.School.Utilities.UITree.CanvasTreeView>();
            view.transform.SetParent(prefabs.transform);
            var children = new GameObject("Children", typeof(RectTransform)).AddComponent<VerticalLayoutGroup>();
            Button arrow = Button("Arrow", view.transform);
            Set(Set(view, "nameText", Label("Name", view.transform)), "selectedToggle", Toggle("Selected", view.transform, false));
            Set(Set(view, "arrow", arrow.gameObject), "arrowImage", arrow.GetComponent<Image>());
            children.transform.SetParent(view.transform);
            Set(view, "rootChildsView", children.transform);
            var tree = TalreLin.School.Utilities.UITree.TreeViewBuilder.CreateTreeView(root, view, canvas);
            // Each node's arrow opens or closes it (a call its prefab's button makes).
            foreach (var node in tree.GetComponentsInChildren<TalreLin.School.Utilities.UITree.CanvasTreeView>(true))
                node.transform.Find("Arrow").GetComponent<Button>().onClick.AddListener(node.ToggleDeploy);
        }

        /// <summary>The app's window and polish components as its start scene holds them: the desktop window resizer (90% of the screen,
        /// windowed) and the unhandled-exception logger (App), a title whose text outlines its controller sets (Title, Title/Subtitle),
        /// a button that grows under the pointer (Canvas/ButtonPlay, beside Canvas/Background) and a hint shown on tablets only
        /// (Canvas/TabletHint).</summary>
        private static void Window(Scene scene)
        {
            SceneContext();
            Camera();
            var app = new GameObject("App").AddComponent<TalreLin.School.Utilities.DesktopScreenResizer>();
            app.gameObject.AddComponent<TalreLin.School.Utilities.ExceptionHandler>();
            var title = new GameObject("Title").AddComponent<MeshRenderer>().gameObject.AddComponent<TMPro.TextMeshPro>();
            title.text = "Maths";
            var subtitle = new GameObject("Subtitle").AddComponent<MeshRenderer>().gameObject.AddComponent<TMPro.TextMeshPro>();
            subtitle.text = "Year 3";
            subtitle.transform.SetParent(title.transform);
            Set(title.gameObject.AddComponent<TalreLin.School.Utilities.TextMeshProOutlineController>(), "outlineWidth", 0.2f);
            Transform canvas = Canvas();
            Image("Background", canvas);
            Button("ButtonPlay", canvas).gameObject.AddComponent<TalreLin.School.Utilities.HoverScaleEffect>();
            Label("TabletHint", canvas).gameObject.AddComponent<TalreLin.School.Utilities.TabletModeComponent>();
        }
    }
}
