/*
 * Runs the keypad in a small scene and drives it through a Player.Session with simulated clicks
 * and drags. The tests check what NumericalInputMultiplexer returns and how the keypad panel is
 * shown and placed. Each test builds its own session and scene through StartKeypadScene.
 */
using TalreLin.NumericalInput;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Tests
{
    public class NumericalInputTests
    {
        private const string Keypad = "NumericalInputCanvas/Keypad";

        /// <summary>An activity-like scene: its SceneContext, the main camera and the table's keypad.</summary>
        private static (Player.Session, NumericalInputMultiplexer) StartKeypadScene()
        {
            var player = new Player.Session();
            // The callback builds the scene when player.Start loads "Keypad"; orthographic size 5
            // with the camera at the origin makes the view 10 units high, from -5 to 5, which the
            // drag test relies on.
            SceneTable.Register("Keypad", scene =>
            {
                new GameObject("SceneContext").AddComponent<SceneContext>();
                var camera = new GameObject("Main Camera").AddComponent<Camera>();
                camera.orthographic = true;
                camera.orthographicSize = 5;
                camera.transform.position = new Vector3(0, 0, -10);
                new GameObject("EventSystem").AddComponent<EventSystem>();
                Player.Scenes.NumericalInput(camera);
            });
            player.Start("Keypad");
            // The multiplexer comes from the project container, not from the scene's container.
            return (player, ProjectContext.Instance.Container.Resolve<NumericalInputMultiplexer>());
        }

        [Fact]
        public void KeypadRequestIsAnsweredByTypedDigitsOnOkAndCanceledByCancel()
        {
            var (player, multiplexer) = StartKeypadScene();
            Assert.False(multiplexer.GetInput<uint>().Visible);

            var request = multiplexer.RequestInput<uint>(42u);
            // Erase removes the last digit, so 4, 2, 7 and erase leave 42 on the screen and in the
            // result; OK gives false as the first element.
            foreach (string button in new[] { "Button4", "Button2", "Button7", "ButtonErase", "ButtonOk" })
            {
                player.Run($"click {Keypad}/Panel/{button}");
            }
            // One frame lets the request's task finish before GetResult reads it.
            player.Run("frames 1");
            Assert.Equal((false, 42u), request.GetAwaiter().GetResult());
            Assert.Equal("42", Player.Session.Find(Keypad + "/Panel/Screen").GetComponent<Text>().text);
            Assert.True(multiplexer.GetInput<uint>().Visible, "OK leaves the keypad shown");

            multiplexer.Hide<uint>();
            request = multiplexer.RequestInput<uint>(42u);
            // A new request after Hide starts from 0, not from the earlier 42; Cancel then returns
            // true with the digits typed so far and fades the canvas to alpha 0.
            Assert.Equal(0u, multiplexer.GetInput<uint>().Value);
            player.Run($"click {Keypad}/Panel/Button5");
            player.Run($"click {Keypad}/Panel/ButtonCancel");
            player.Run("frames 1");
            Assert.Equal((true, 5u), request.GetAwaiter().GetResult());
            Assert.Equal(0f, Player.Session.Find(Keypad).GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void KeypadPanelDragStopsWithItsPivotAtTheViewEdge()
        {
            var (player, multiplexer) = StartKeypadScene();
            multiplexer.RequestInput<uint>(1u);
            // The drag overshoots in both directions, so the panel stops with its pivot at the
            // lower right corner: x is half the view width (aspect × 5) and y is -5.
            player.Run($"drag {Keypad}/Panel 5000 -5000");
            Vector3 position = Player.Session.Find(Keypad + "/Panel").transform.position;
            Assert.Equal(Camera.main.aspect * 5f, position.x, 3);
            Assert.Equal(-5f, position.y, 3);
        }
    }
}
