/*
 * Builds the number-line tool scene in code, in quiz mode, and registers it. The NumberLine root
 * carries the model, controller, manager, view, cancel, zoom and input components, with a 40-by-2
 * collider child for pointer input. The Strategy object holds snapping, the drag point and its
 * feedback, the handle, head marks and arcs, and the canvas holds the equations, the clear and
 * undo buttons and the keypad. Shared pieces such as the drag point, the single snap ruler, the
 * creator manager and the spline manager are made before the parts that point at them. The scene
 * context's installers receive the main components last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VALROVIA.NumberLine;
using VALROVIA.NumberLine.HeadMarks;
using VALROVIA.NumberLine.Strategy;
using VALROVIA.NumberLine.Strategy.Snap;
using VALROVIA.NumericalInputTemporary;
using Zenject;

namespace Player
{
    public static partial class Scenes
    {
        private static void RegisterNumberLine()
        {
            SceneTable.Register("ScToolNumberLine", ToolNumberLine);
        }

        /// <summary>The number line as its prefab holds it, in quiz mode: the line (NumberLine/Line, dragged to move it, clicked
        /// to start a point; Up/Down keys and the wheel change the ten power) at 0.6 a unit, whole numbers from 0 to 100, with
        /// its graduation tiers; the strategy: the drag point with its value, validate and +/- buttons
        /// (Strategy/DragPoint/Feedback/Controls/Validate), the handle on the last point that a drag turns into a jump
        /// (Strategy/DragPointCreator), the marks of the points (Strategy/Marks/HeadMarkN, a click reveals a hidden value) and
        /// the arcs; a click on the line from the last point makes a target jump, validated at its arc (Strategy/GoButton);
        /// the equations (Canvas/Equations/Full, Short), clear and undo buttons (Canvas/Clear, Undo); and the keypad a jump
        /// opens (Canvas/Keypad/Button0..9, Validate, Delete) under the equation it asks for (Canvas/KeyboardEquation).</summary>
        private static void ToolNumberLine(Scene scene)
        {
            // Only the GameObject is kept, since the installers are added to it at the end, once
            // every component they hold exists.
            var context = new GameObject("SceneContext").AddComponent<SceneContext>().gameObject;
            Camera();
            Transform canvas = Canvas();
            var prefabs = Prefabs();

            // The line: its model, controller, view and inputs.
            var root = new GameObject("NumberLine");
            var numberLine = root.AddComponent<NumberLine>();
            var controller = root.AddComponent<NumberLineController>();
            // Graduations are 0.6 apart, and these parameters go to the controller.
            var parameters = Set(new NumberlineParameters(), "graduationStep", 0.6);
            Set(controller, "lineParameters", parameters);
            // Each limit is switched on by its flag: the ten power stays between 0 and 2, and the
            // origin position between 0 and 100.
            var born = controller.NumberLineBornParameters;
            born.BornMinMaxTenPower = true;
            born.MinimumTenPower = 0;
            born.MaximumTenPower = 2;
            born.BornMinMaxValue = true;
            born.MinimumOriginPosition = 0;
            born.MaximumOriginPosition = 100;
            var manager = Set(root.AddComponent<NumberLineManager>(), "numberLineMode", NumberLineGameMode.Quiz);
            var view = root.AddComponent<NumberLineView>();
            root.AddComponent<NumberLineViewUpdater>();
            var cancelables = root.AddComponent<CancelableManager>();
            var cancel = root.AddComponent<CancelController>();
            var pinch = root.AddComponent<TouchPinchController>();
            var scroll = root.AddComponent<MouseScrollController>();
            var origin = root.AddComponent<NumberLineInputOriginController>();
            // The zoom controller takes the origin controller and the mouse scroll controller now;
            // its drag point and current point view are set once those exist.
            var zoom = Set(Set(root.AddComponent<NumberLineZoomController>(), "originController", origin), "mouseScroll", scroll);
            // The line's collider, 40 wide and 2 high, is the surface that takes pointer input,
            // and the inputs tracker on it is what its installer receives.
            var line = new GameObject("Line").AddComponent<BoxCollider>();
            line.transform.SetParent(root.transform);
            line.size = new Vector3(40, 2, 1);
            var tracker = line.gameObject.AddComponent<NumberLineInputsTracker>();

            // The graduation template, a tick sprite and a TextMesh label, sits under the prefabs
            // root and is shared by all four graduation displayers.
            var graduation = new GameObject("Graduation").AddComponent<GraduationLineView>();
            graduation.transform.SetParent(prefabs.transform);
            var tick = Sprite("Tick", graduation.transform).GetComponent<SpriteRenderer>();
            var label = new GameObject("Label").AddComponent<TextMesh>();
            label.transform.SetParent(graduation.transform);
            Set(Set(graduation, "tick", tick), "label", label);

            // The strategy: its managers, snapping, drag point, handle, marks and arcs.
            var strategy = new GameObject("Strategy");
            var strategyManager = strategy.AddComponent<StrategyManager>();
            var creator = strategy.AddComponent<StrategyCreatorManager>();
            // One SnapRulerTargetMove is the snap ruler manager's only ruler, and the same
            // instance goes to the snap creator, the drag point and the creator manager.
            var ruler = strategy.AddComponent<SnapRulerTargetMove>();
            Set(strategy.AddComponent<SnapRulerManager>(), "snapRulers", new SnapRuler[] { ruler });
            // These two modifiers act on the snap creator's drag results: the sign is shown,
            // positive values are coloured blue and negative ones red.
            var sign = Set(strategy.AddComponent<ShowSignModifier>(), "displaySplineValueSign", true);
            var colour = strategy.AddComponent<SplineSignColorModifier>();
            colour.positiveColor = Color.blue;
            colour.negativeColor = Color.red;
            var snapCreator = strategy.AddComponent<SnapDistanceDragCreator>();
            // Set names members by string exactly as they are spelt, as with distanceTreshlod, so
            // renaming a member needs the same change here; the snap distance is 3 and the spline
            // colour blue.
            Set(Set(Set(snapCreator, "distanceTreshlod", 3f), "snapRuler", ruler), "splineColor", Color.blue);
            // The validator and selectable lists start empty rather than null.
            Set(Set(snapCreator, "snapPointValidators", new List<SnapPointValidator>()), "selectables", new List<VALROVIA.NumberLine.Selectable>());
            Set(snapCreator, "snapDragResultModifiers", new List<SnapDragResultModifier> { sign, colour });
            var snapManager = strategy.AddComponent<SnapDistanceDragCreatorManager>();
            Set(snapManager, "snapDistanceDragCreators", new List<SnapDistanceDragCreator> { snapCreator });
            var clicks = strategy.AddComponent<StrategyClickPointCreator>();

            var dragPoint = new GameObject("DragPoint").AddComponent<StrategyDragPoint>();
            dragPoint.transform.SetParent(strategy.transform);
            // The drag point starts with interactable false, and its feedback visual and controls
            // are hidden below.
            Set(dragPoint, "interactable", false);
            var feedback = new GameObject("Feedback").AddComponent<StrategyPointFeedback>();
            feedback.transform.SetParent(dragPoint.transform);
            var visual = new GameObject("Visual");
            visual.transform.SetParent(feedback.transform);
            visual.SetActive(false);
            var value = new GameObject("Value").AddComponent<TextMesh>();
            value.transform.SetParent(visual.transform);
            var controls = new GameObject("Controls");
            controls.transform.SetParent(feedback.transform);
            controls.SetActive(false);
            Set(Button("Validate", controls.transform).gameObject.AddComponent<StrategyPointValidateButton>(), "dragPoint", dragPoint);
            // The Plus and Minus buttons differ only in their addNum, 1 or -1, and both point at
            // the drag point.
            foreach (var (name, add) in new[] { ("Plus", 1f), ("Minus", -1f) })
            {
                Set(Set(Button(name, controls.transform).gameObject.AddComponent<StrategyAddNumberButton>(), "dragPoint", dragPoint), "addNum", add);
            }
            Set(Set(dragPoint, "snapRuler", ruler), "pointFeedback", feedback);

            // The handle also starts with interactable false.
            var handle = new GameObject("DragPointCreator").AddComponent<StrategyDragPointCreator>();
            handle.transform.SetParent(strategy.transform);
            Set(handle, "interactable", false);
            var current = new GameObject("CurrentPoint").AddComponent<StrategyCreatorCurrentPointView>();
            current.transform.SetParent(strategy.transform);
            Set(Set(zoom, "dragPoint", dragPoint), "currentPointView", current);

            var dragSpline = NumberLineSpline("DragSpline", strategy.transform);
            var splineController = new GameObject("DragSplineController").AddComponent<StrategyDragPointSplineController>();
            splineController.transform.SetParent(strategy.transform);
            Set(Set(splineController, "strategyDragPoint", dragPoint), "numberLineSpline", dragSpline);
            // GoButton is tied to the drag point and the drag spline, has an Arrow child, and
            // starts hidden.
            var go = Button("GoButton", strategy.transform).gameObject.AddComponent<StrategyPointValidateSplineButton>();
            var arrow = new GameObject("Arrow");
            arrow.transform.SetParent(go.transform);
            Set(Set(Set(go, "dragPoint", dragPoint), "targetSpline", dragSpline), "arrow", arrow.transform);
            go.gameObject.SetActive(false);
            Set(Set(feedback, "visual", visual), "controlUI", controls);
            // The feedback's validate button is GoButton, not the Validate button under Controls,
            // which is given the drag point directly.
            Set(Set(feedback, "valueText", value), "validateButton", go);

            var headMarks = strategy.AddComponent<HeadMarksManager>();
            var marks = new GameObject("Marks");
            marks.transform.SetParent(strategy.transform);
            // The head mark template, with its Value TextMesh, lives under the prefabs root; the
            // view manager takes Marks as the container for its copies.
            var mark = new GameObject("HeadMark").AddComponent<HeadMarkView>();
            mark.transform.SetParent(prefabs.transform);
            var markValue = new GameObject("Value").AddComponent<TextMesh>();
            markValue.transform.SetParent(mark.transform);
            Set(mark, "valueText", markValue);
            var markViews = strategy.AddComponent<HeadMarkViewManager>();
            Set(Set(Set(markViews, "headMarksManager", headMarks), "headMarkViewPrefab", mark), "headMarkViewsContainer", marks.transform);
            // The hider starts with an empty list of points to hide.
            var markHider = Set(Set(strategy.AddComponent<HeadMarkViewValueHider>(), "headMarkViewManager", markViews), "pointsToHide", new List<NumberLinePoint>());

            var arcs = new GameObject("Arcs");
            arcs.transform.SetParent(strategy.transform);
            // The arc template is built by NumberLineSpline under the prefabs root; the spline
            // manager uses it with Arcs as its container, fresh reset parameters, and empty pool
            // and current lists.
            var arcPrefab = NumberLineSpline("Arc", prefabs.transform);
            var splines = strategy.AddComponent<NumberLineSplineManager>();
            Set(Set(splines, "numberLineSplineParametersApplier", strategy.AddComponent<NumberLineSplineParametersApplier>()), "headMarksManager", headMarks);
            Set(Set(Set(splines, "splinePrefab", arcPrefab), "splinesContainers", arcs.transform), "splineResetParameters", new NumberLineSplineParameters());
            Set(Set(splines, "splinesPools", new List<NumberLineSpline>()), "currentSplines", new List<NumberLineSpline>());
            var arcHider = Set(strategy.AddComponent<NumberLineSplineValueHider>(), "numberLineSplineLiknManager", splines);
            Set(arcHider, "splinesToHide", new List<NumberLinePoint>());

            // The graduations: tens, fives, the rest, and the finer tier shown while zooming in.
            var displayers = new List<GraduationsDisplayer>();
            // Order matters: the first three names fill graduationsDisplayer1 to 3 and the fourth
            // fills the transition displayer, by index, so reordering the array swaps which
            // displayer fills which view field. Each displayer uses its own transform as its
            // container and shares the creator manager and graduation template.
            foreach (string name in new[] { "Graduations1", "Graduations2", "Graduations3", "Transition" })
            {
                var displayer = new GameObject(name).AddComponent<GraduationsDisplayer>();
                displayer.transform.SetParent(root.transform);
                Set(Set(Set(displayer, "creatorManager", creator), "graduationViewPrefab", graduation), "graduationsViewContainer", displayer.transform);
                displayers.Add(displayer);
            }
            Set(Set(view, "graduationsDisplayer1", displayers[0]), "graduationsDisplayer2", displayers[1]);
            Set(Set(view, "graduationsDisplayer3", displayers[2]), "transitionDisplayer", displayers[3]);

            // The equations, the clear and undo buttons.
            var equations = new GameObject("Equations", typeof(RectTransform)).AddComponent<StrategyEquationView>();
            equations.transform.SetParent(canvas);
            Set(Set(Set(equations, "dragPoint", dragPoint), "fullEquation", Label("Full", equations.transform)), "shortEquation", Label("Short", equations.transform));
            // Four generators, full and short for the normal mode and for target mode, are added
            // to the equations object itself.
            Set(equations, "fullEquationGennerator", equations.gameObject.AddComponent<StrategyFullEquationGenerator>());
            Set(equations, "shortEquationGennerator", equations.gameObject.AddComponent<StrategyShortEquationGenerator>());
            Set(equations, "fullEquationTargetModeGennerator", equations.gameObject.AddComponent<StrategyTargetModeFullEquationGenerator>());
            Set(equations, "shortEquationTargetModeGennerator", equations.gameObject.AddComponent<StrategyTargetModeShortEquationGenerator>());
            Set(Set(strategy.AddComponent<ValueHiderManager>(), "numberLineSplineManager", splines), "strategyEquationView", equations);
            // Clear and Undo call the cancel controller's methods directly.
            Button("Clear", canvas).onClick.AddListener(cancel.ClearCurrentStrategy);
            Button("Undo", canvas).onClick.AddListener(cancel.CanceLastAction);

            // The keypad a quiz jump opens, and the equation it asks for.
            var keypad = new GameObject("Keypad", typeof(RectTransform)).AddComponent<NumericalKeyboard>();
            keypad.transform.SetParent(canvas);
            var drag = new GameObject("Drag").AddComponent<DragControl>();
            drag.transform.SetParent(keypad.transform);
            var background = new GameObject("Background").AddComponent<NumericalInputBlackBackground>();
            background.transform.SetParent(keypad.transform);
            Set(Set(Set(keypad, "dragControl", drag), "background", background), "screenText", Label("Screen", keypad.transform));
            Set(Set(Set(keypad, "buttonDot", Button("Dot", keypad.transform)), "buttonInvertSign", Button("Sign", keypad.transform)), "closeButton", Button("Close", keypad.transform));
            Set(keypad, "closeOnValidate", false);
            for (int digit = 0; digit <= 9; digit++)
            {
                // Each button needs its own copy of the digit: a lambda captures the for loop's
                // single shared variable, so without typed every button would pass 10, the value
                // digit holds after the loop ends.
                int typed = digit;
                Button("Button" + digit, keypad.transform).onClick.AddListener(() => keypad.OnClickAddDigit(typed));
            }
            Button("Validate", keypad.transform).onClick.AddListener(keypad.OnClickValidate);
            Button("Delete", keypad.transform).onClick.AddListener(keypad.OnClickDeleteLastDigit);
            // The keyboard equation view gets the keypad's transform as its keyboardRectTransform;
            // the validator built with it reaches the creator manager below.
            var keyboardEquation = new GameObject("KeyboardEquation", typeof(RectTransform)).AddComponent<KeyboardEquationView>();
            keyboardEquation.transform.SetParent(canvas);
            Set(Set(keyboardEquation, "keyboardRectTransform", keypad.transform), "textEquation", Label("Text", keyboardEquation.transform));
            var validator = Set(keypad.gameObject.AddComponent<NumberKeyboardValidator>(), "keyboardEquationView", keyboardEquation);
            Set(keypad.gameObject.AddComponent<NumberKeyboardContainer>(), "keyboardValidator", validator);
            // The creator manager is wired last because it needs the snap manager, current point
            // view, validator, ruler, spline controller and drag point built above. Its own result
            // modifier list is empty, unlike the snap creator's list with the sign and colour
            // modifiers.
            Set(creator, "colorCancel", Color.gray);
            Set(Set(Set(creator, "snapDragCreatorManager", snapManager), "currentPointView", current), "keyboardValidator", validator);
            Set(Set(Set(creator, "currentSnapRuler", ruler), "splineController", splineController), "dragPoint", dragPoint);
            Set(Set(creator, "snapDragResult", new SnapDragResult()), "snapDragResultModifiers", new List<SnapDragResultModifier>());
            Set(clicks, "dragPoint", dragPoint);

            // The scene's installers, as the prefab's context holds them.
            Set(Set(context.AddComponent<NumberLineInstaller>(), "numberLineManager", manager), "numberLine", numberLine);
            Set(context.AddComponent<NumberLineControllerInstaller>(), "numberLineController", controller);
            Set(context.AddComponent<NumberLineViewInstaller>(), "numberLineViewCanvas", view);
            Set(context.AddComponent<NumberLineInputsTrackerInstaller>(), "numberLineInputsTracker", tracker);
            Set(context.AddComponent<PinchControllerInstaller>(), "pinchController", pinch);
            Set(Set(context.AddComponent<StrategyInstaller>(), "strategyManager", strategyManager), "creatorManager", creator);
            Set(context.AddComponent<CancelableManagerInstaller>(), "cancelableManager", cancelables);
            Set(context.AddComponent<HeadrMarkValueHiderInstaller>(), "headMarkViewValueHider", markHider);
            Set(context.AddComponent<NumberLineSplineValueHiderInstaller>(), "numberLineSplineValueHider", arcHider);
            Set(context.AddComponent<NumericalKeyboardInstaller>(), "numericalKeyboard", keypad);
        }

        /// <summary>An arc: its label, its Bezier curve and the curve's four control points.</summary>
        private static NumberLineSpline NumberLineSpline(string name, Transform parent)
        {
            // Builds an arc: the spline, an Information child with a Text label, and a Curve child
            // whose BezierSpline holds the LineRenderer on the same object as its line.
            var spline = new GameObject(name).AddComponent<NumberLineSpline>();
            spline.transform.SetParent(parent);
            var information = new GameObject("Information");
            information.transform.SetParent(spline.transform);
            var bezier = new GameObject("Curve").AddComponent<LineRenderer>().gameObject.AddComponent<TalreLin.UI.Utils.BezierSpline>();
            bezier.transform.SetParent(spline.transform);
            Set(Set(spline, "informationTransform", information.transform), "text", Label("Text", information.transform));
            Set(spline, "bezierSpline", bezier);
            Set(bezier, "line", bezier.GetComponent<LineRenderer>());
            // The four control transforms go to both the spline's t fields and the curve's p
            // fields, shifted by one: for "t3", '3' - '1' is 2, giving p2, so t1 to t4 become p0
            // to p3.
            foreach (string point in new[] { "t1", "t2", "t3", "t4" })
            {
                var control = new GameObject(point).transform;
                control.SetParent(spline.transform);
                Set(spline, point, control);
                Set(bezier, "p" + (point[1] - '1'), control);
            }
            return spline;
        }
    }
}
