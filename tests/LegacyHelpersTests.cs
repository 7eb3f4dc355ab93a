/*
 * Exercises the older helper components, either in scenes built in code or in the ScToolGadgets
 * scene. The bumper, lever, capsule and poper, the hand and the Basket tutorial hand are driven
 * through the pointer and Player.Session. The ActionMgr family (series, parallels, waits,
 * interpolations, moves and scales) is stepped frame by frame. Private helpers at the end build a
 * camera world, start the gadgets scene, make bumpers and child objects, step frames and set
 * fields by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TalreLin.School.Core.Tools.Bumper;
using TalreLin.School.Core.Tools.Capsule;
using TalreLin.School.Core.Tools.Hand;
using TalreLin.School.Core.Tools.Levier;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.Basket;
using VALROVIA.Core.Math;
using Xunit;
using Zenject;

namespace Tests
{
    // The first commit's gadgets, hand and Basket tutorial on the legacy helpers (actions, touch), then the action rules.
    public class LegacyHelpersTests
    {
        [Fact]
        public void BumperTappedDipsThenSpringsBackAndAToggleBumperStaysFlipped()
        {
            var player = Gadgets();
            // The bumper sits at x 0 with up position 0 and down position -3.
            var (bumper, sprite) = NewBumper("Dip", 0f);
            var switches = new List<bool>();
            // Each switch value the event reports is appended to the list.
            bumper.m_EvtOnSwitch.AddListener(switches.Add);
            // One frame runs before the tap.
            player.Run("frames 1");

            PointerDevice.Click(bumper.gameObject);
            // The tap reports false (down) at once, before any wait.
            Assert.Equal(new[] { false }, switches);
            player.Run("wait 0.6");
            // After 0.6 s the sprite sits at m_XDown, -3, and one second later it is back at
            // m_XUp, 0.
            Assert.Equal(-3f, sprite.transform.localPosition.x, 3);
            player.Run("wait 1");
            Assert.Equal(0f, sprite.transform.localPosition.x, 3);

            // The scene's toggle bumper, tapped through the Player's pointer.
            var toggle = Player.Session.Find("Bumper").GetComponent<Bumper>();
            player.Run("click Bumper");
            player.Run("wait 2");
            Assert.False(toggle.IsUp());
            // The scene's toggle bumper stays down at -1 two seconds after its tap.
            Assert.Equal(-1f, toggle.m_SpriteBumper.transform.localPosition.x, 3);
            Assert.False(Player.Session.Find("Bumper/Up").activeSelf);
        }

        [Fact]
        public void LevierTouchedSwingsOnInGreenAndIgnoresTouchesOnceDeactivated()
        {
            var player = Gadgets();
            var levier = Player.Session.Find("Levier").GetComponent<Levier>();
            var arm = Player.Session.Find("Levier/RootLevier");
            var paint = Player.Session.Find("Levier/Stick").GetComponent<SpriteRenderer>();
            // The stick starts red; a touch turns it green.
            Assert.Equal(Color.red, paint.material.color);

            player.Run("click Levier/Touch");
            Assert.True(levier.IsOn);
            Assert.Equal(Color.green, paint.material.color);
            player.Run("wait 0.5");
            // Half a second after the touch the arm is at 45 degrees, to one decimal place.
            Assert.Equal(45f, arm.transform.localEulerAngles.z, 1);
            Assert.True(Player.Session.Find("Levier/On").activeSelf);

            levier.SetIsActivated(false);
            player.Run("click Levier/Touch");
            player.Run("wait 0.5");
            // Once the lever is deactivated a touch leaves IsOn true, and the stick turns black.
            Assert.True(levier.IsOn);
            Assert.Equal(Color.black, paint.material.color);
        }

        [Fact]
        public void CapsuleDraggedAwayBurstsThereGrowsItsObjectAndThePoperBringsANewOne()
        {
            var player = NewWorldWithCamera();
            var toCreate = new GameObject("Ball");
            // The object to create starts at x 100, far outside the orthographic view built above.
            toCreate.transform.position = new Vector3(100, 0, 0);
            toCreate.transform.localScale = Vector3.one * 2f;
            var prefab = new GameObject("CapsulePrefab");
            prefab.transform.position = new Vector3(100, 0, 0);
            var capsule = prefab.AddComponent<BoxCollider>().gameObject.AddComponent<Capsule>();
            // Set returns its target, so the calls chain: the private m_Tch receives a Dragable on
            // the prefab and m_Rnd receives a child named Rnd.
            Set(Set(capsule, "m_Tch", prefab.AddComponent<Dragable>()), "m_Rnd", Child(prefab, "Rnd"));
            var poper = new GameObject("Poper").AddComponent<CapsulePoper>();
            poper.m_CapsulePrefab = capsule;
            poper.m_ToCreate = toCreate;
            poper.m_RA = Child(poper.gameObject, "Anchor").AddComponent<RendererAnchor>();
            var popped = new List<GameObject>();
            poper.m_OnPop = popped.Add;
            // An empty DiContainer runs Zenject injection on the poper.
            new DiContainer().Inject(poper);
            player.Run("frames 1");
            // After one frame the poper holds its first capsule.
            Capsule first = poper.m_CurrentCap;

            PointerDevice.Click(first.gameObject);
            Assert.NotNull(first.GetComponent<Dragable>());
            // A drag of 216 by 108 px ends at (2, 1): 108 px per unit, which with orthographicSize
            // 5 (10 units tall) means a view 1080 px high.
            PointerDevice.Drag(first.gameObject, new Vector2(216, 108));
            Near(new Vector3(2, 1, 0), first.transform.position);
            player.Run("wait 0.5");
            // Assert.Single fails unless exactly one object popped, and that object carries the
            // Ball's scale of 2.
            Assert.Equal(Vector3.one * 2f, Assert.Single(popped).transform.localScale);
            Near(new Vector3(2, 1, 0), popped[0].transform.position);
            // Unity's overloaded == makes a destroyed capsule compare equal to null.
            Assert.True(first == null);
            // The replacement capsule is parented under the poper's anchor.
            Assert.True(poper.m_CurrentCap != null && poper.m_CurrentCap.transform.parent == poper.m_RA.transform);
        }

        [Fact]
        public void HandRaisesItsFingersOneByOneThenClosesThemAll()
        {
            var player = Gadgets();
            var hand = Player.Session.Find("Hand").GetComponent<Hand2>();
            var on = Enumerable.Range(0, 5).Select(i => Player.Session.Find("Hand/On" + i)).ToList();
            var off = Enumerable.Range(0, 5).Select(i => Player.Session.Find("Hand/Off" + i)).ToList();
            var actions = new ActionMgr();
            // Counts the On fingers that are active.
            int Up() => on.Count(f => f.activeSelf);

            // The scene's buttons set the hand at once.
            player.Run("click Canvas/HandThree");
            Assert.Equal((3, 3), (hand.Value, Up()));
            player.Run("click Canvas/HandClose");
            Assert.Equal((0, 0), (hand.Value, Up()));

            // Value becomes 3 at once while the fingers come up over frames: one at once, two
            // after 9 frames and three after 29.
            actions.Add(hand.SetValue(3, 0.1f, false));
            Assert.Equal(3, hand.Value);
            Assert.Equal(1, Up());
            Frames(actions, 9);
            Assert.Equal(2, Up());
            Frames(actions, 20);
            Assert.Equal(3, Up());
            Assert.Equal(2, off.Count(f => f.activeSelf));

            actions.Add(hand.ActClose_LL(0.1f, true));
            Frames(actions, 40);
            // The close action has finished, and the manager holds no actions.
            Assert.Equal(0, actions.GetNbAction());
            Assert.Equal(0, Up());
            Assert.Equal(0, hand.Value);
        }

        [Fact]
        public void BasketTutorialShowsTheHandAfterTenIdleSecondsTapsTheTargetThenHidesAndRearms()
        {
            var player = NewWorldWithCamera();
            // The tutorial manager, its hand and a click tutorial are built in code, with the hand
            // hidden.
            var mgr = new GameObject("TutoMgr").AddComponent<BkTutoMgr>();
            mgr.tutos = new List<BkTutoBase>();
            mgr.m_Hand = new GameObject("Hand").AddComponent<GUIAnchor>().gameObject;
            var handSprite = Child(mgr.m_Hand, "Sprite").AddComponent<SpriteRenderer>();
            mgr.m_Hand.SetActive(false);
            var tuto = Child(mgr.gameObject, "Tuto").AddComponent<BkTutoClicPosition>();
            tuto.SetTarget(new GameObject("Target").transform);
            tuto.m_TargetToClic.position = new Vector3(2, -1, 0);
            // After 9.5 idle seconds the hand is still hidden; it shows at 10.9 s.
            player.Run("wait 9.5");
            Assert.False(mgr.m_Hand.activeSelf);

            player.Run("wait 1.4");
            Assert.True(mgr.m_Hand.activeSelf);
            Assert.Equal(1f, handSprite.color.a);
            // The hand stands over the target's x and y, at depth -9.5.
            Near(new Vector3(2, -1, -9.5f), mgr.m_Hand.transform.position);
            player.Run("wait 3");
            // Three seconds later the hand is hidden, its scale is back to 1, the follow component
            // is gone and the tutorial can be launched again.
            Assert.False(mgr.m_Hand.activeSelf);
            Near(Vector3.one, mgr.m_Hand.transform.localScale);
            Assert.Null(mgr.m_Hand.GetComponent<GUIAnchorForceFollowTransform>());
            Assert.True(tuto.IsLaunchable());

            // Shown again, it is understood while it taps the target: the hand hides and follows the target no more.
            player.Run("wait 8.5");
            Assert.NotNull(mgr.m_Hand.GetComponent<GUIAnchorForceFollowTransform>());
            tuto.SetUnderstood(true);
            player.Run("wait 3");
            Assert.False(mgr.m_Hand.activeSelf);
            Assert.Null(mgr.m_Hand.GetComponent<GUIAnchorForceFollowTransform>());
        }

        [Fact]
        public void SerieRunsItsStepsInOrderPlainCallsTooAndAParallelWaitsForItsLongestStep()
        {
            // A session is created first, and Time.time is read from it.
            new Player.Session();
            var log = new List<(string, float)>();
            var parallel = new ActionParallel();
            parallel.AddAction(new ActionWait(0.1f));
            parallel.AddAction(new ActionWait(0.3f));
            var serie = new ActionSerie();
            // Plain lambdas stand as steps of the series.
            serie.AddAction(() => log.Add(("a", Time.time)));
            serie.AddAction(new ActionWait(0.2f));
            serie.AddAction(() => log.Add(("b", Time.time)));
            serie.AddAction(parallel);
            serie.AddAction(() => log.Add(("c", Time.time)));
            var actions = new ActionMgr();
            actions.Add(serie);
            Frames(actions, 60);
            Assert.Equal("abc", string.Concat(log.Select(e => e.Item1)));
            // The gap from a to b is the 0.2 s wait plus at most 0.04 s of frame rounding.
            Assert.InRange(log[1].Item2 - log[0].Item2, 0.2f, 0.24f);
            // The parallel ends with its longest wait, 0.3 s, not its 0.1 s one.
            Assert.InRange(log[2].Item2 - log[1].Item2, 0.3f, 0.32f);
        }

        [Fact]
        public void ActionMgrRunsWithoutStartTakesNullAndClearAbortsWhatRuns()
        {
            new Player.Session();
            var actions = new ActionMgr();
            // A null action is accepted without throwing.
            actions.Add(null);
            // Runs linearly from 0 to 10 over 0.1 s; after 10 frames it reads 10 and the manager
            // is empty.
            var value = new ActionInterpolate(Ease.Linear, 0f, 10f, 0.1f);
            float seen = -1f;
            value.m_UpdateValue += () => seen = value.GetValue();
            actions.Add(value);
            Frames(actions, 10);
            Assert.Equal(10f, seen);
            Assert.Equal(0, actions.GetNbAction());

            var serie = new ActionSerie();
            serie.AddAction(new ActionWait(0.1f));
            bool reached = false;
            serie.AddAction(() => reached = true);
            actions.Add(serie);
            // Cleared before any frame runs, so the series never reaches its lambda.
            actions.Clear();
            Frames(actions, 20);
            Assert.False(reached);
        }

        [Fact]
        public void MoveAndScaleStartFromWhereTheObjectIsWhenTheyStartNotWhenBuilt()
        {
            new Player.Session();
            var go = new GameObject("Moved");
            var serie = new ActionSerie();
            // Position 4 and scale 3 are set when the series runs, before the parallel starts; the
            // move and the scale start from there.
            serie.AddAction(() => { go.transform.position = new Vector3(4, 0, 0); go.transform.localScale = Vector3.one * 3f; });
            var parallel = new ActionParallel();
            parallel.AddAction(new ActionMoveGameObject(go, Ease.Linear, new Vector3(8, 0, 0), 1f));
            parallel.AddAction(new ActionScaleGameObject(go, Ease.Linear, Vector3.one * 5f, 1f));
            serie.AddAction(parallel);
            var actions = new ActionMgr();
            actions.Add(serie);
            Frames(actions, 31);
            // The assertions put the motion at its halfway point: x from 4 to 8 gives 6, and scale
            // from 3 to 5 gives 4.
            Assert.Equal(6f, go.transform.position.x, 2);
            Assert.Equal(4f, go.transform.localScale.x, 2);
        }

        private static Player.Session NewWorldWithCamera()
        {
            var player = new Player.Session();
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            // Orthographic size 5 makes the view 10 units tall, with the camera at z -10 looking
            // toward the origin.
            camera.orthographic = true;
            camera.orthographicSize = 5f;
            camera.transform.position = new Vector3(0, 0, -10);
            return player;
        }

        /// <summary>The Player's tool scene holding the hand, the toggle bumper and the lever, started.</summary>
        private static Player.Session Gadgets()
        {
            var player = new Player.Session();
            player.Start("ScToolGadgets");
            player.Run("frames 2");
            return player;
        }

        private static (Bumper, SpriteRenderer) NewBumper(string name, float x)
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(x, 0, 0);
            go.AddComponent<BoxCollider>();
            var bumper = go.AddComponent<Bumper>();
            bumper.m_SpriteBumper = Child(go, "Sprite").AddComponent<SpriteRenderer>();
            bumper.m_XUp = 0f;
            bumper.m_XDown = -3f;
            bumper.m_EvtOnSwitch = new Eventbool();
            return (bumper, bumper.m_SpriteBumper);
        }

        /// <summary>
        /// The distance between the vectors must be under 1e-3; the failure message shows both.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual) => Assert.True((actual - expected).magnitude < 1e-3f, $"{expected} != {actual}");

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static void Frames(ActionMgr actions, int count)
        {
            // Each step runs an engine frame and then ActionMgr.Update; the manager is a plain
            // object made with new, so only this loop updates it.
            for (int i = 0; i < count; i++) { EngineLoop.Frame(); actions.Update(); }
        }

        private static T Set<T>(T target, string field, object value)
        {
            // GetField searches the declared type T with public and non-public instance flags; a
            // field it cannot find comes back null, and SetValue then throws.
            typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
            return target;
        }
    }
}
