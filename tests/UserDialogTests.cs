/*
 * Tests of the user dialog manager in a scene built in code. StartDialogScene registers a scene
 * builder that creates the Canvas/Dialogs/Choice hierarchy, starts the scene and installs the
 * manager into the static Zenject container. The tests then resolve IUserDialogManager, ask for
 * choices, click the dialog's buttons through the Player, and check the answers, the request count
 * and the dialog's visibility. Each test uninstalls in a finally block, because StaticContext's
 * container is shared by everything that runs.
 */
using System;
using System.Reflection;
using TalreLin.AccountServices.UserDialog;
using TalreLin.AccountServices.UserDialog.Choice;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Tests
{
    public class UserDialogTests
    {
        [Fact]
        public void AChoiceAskedOfTheInstalledManagerIsShownAndAnsweredByTheOkClick()
        {
            var (player, dialog) = StartDialogScene();
            try
            {
                // The answer stays null until the subscription is called, so the null check tells
                // whether an answer came at all.
                bool? answer = null;
                StaticContext.Container.Resolve<IUserDialogManager>()
                    .RequestChoice("Are you sure?", "This will erase all saved data", "Yes", "No")
                    .Subscribe(choice => answer = choice);
                // The dialog is visible as soon as the request is made, without a frame being run.
                Assert.True(dialog.Visible);
                Assert.Equal(("Are you sure?", "This will erase all saved data", "Yes", "No", true),
                    (Text("title"), Text("message"), Text("okText"), Text("cancelText"), Player.Session.Find(Choice + "/cancelButton").activeSelf));
                // The OK click answers true and hides the dialog.
                player.Run($"click {Choice}/okButton");
                Assert.Equal(true, answer);
                Assert.False(dialog.Visible);
            }
            finally
            {
                UserDialogSystemInstaller.Uninstall(StaticContext.Container);
            }
        }

        [Fact]
        public void RequestsWaitTheirTurnAndCancelAnswersFalse()
        {
            var (player, dialog) = StartDialogScene();
            try
            {
                var manager = StaticContext.Container.Resolve<IUserDialogManager>();
                bool? first = null, second = null;
                manager.RequestChoice("Clean?", "Erase this product", "Yes", "No").Subscribe(choice => first = choice);
                manager.RequestChoice("", "Only 3 more fit", "OK").Subscribe(choice => second = choice);
                // Both requests are counted, but only the first one's message is shown.
                Assert.Equal((2, "Erase this product"), (manager.RequestCount, Text("message")));
                player.Run($"click {Choice}/cancelButton");
                // Cancel answers false to the first request only; the second is still unanswered
                // and is the only request counted.
                Assert.Equal((false, (bool?)null, 1), (first, second, manager.RequestCount));
                Assert.True(dialog.Visible, "the waiting request is shown once the first is answered");
                Assert.Equal(("Only 3 more fit", false), (Text("message"), Player.Session.Find(Choice + "/cancelButton").activeSelf));
                player.Run($"click {Choice}/okButton");
                // Once both requests are answered, the count is back to 0.
                Assert.Equal((true, 0), (second, manager.RequestCount));
            }
            finally
            {
                UserDialogSystemInstaller.Uninstall(StaticContext.Container);
            }
        }

        private const string Choice = "Canvas/Dialogs/Choice";

        /// <summary>A menu-like scene with the dialog manager and its choice dialog, installed into the static container as the product menu does.</summary>
        private static (Player.Session, ChoiceUserDialog) StartDialogScene()
        {
            var player = new Player.Session();
            ChoiceUserDialog dialog = null;
            UserDialogManager manager = null;
            // The builder makes the Canvas/Dialogs/Choice path that Choice names. The
            // GraphicRaycaster and EventSystem are what Unity UI uses to route pointer clicks to
            // the buttons.
            SceneTable.Register("UserDialog", scene =>
            {
                var canvas = new GameObject("Canvas").AddComponent<Canvas>();
                canvas.gameObject.AddComponent<GraphicRaycaster>();
                new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
                manager = new GameObject("Dialogs").AddComponent<UserDialogManager>();
                manager.transform.SetParent(canvas.transform);
                dialog = new GameObject("Choice").AddComponent<CanvasGroup>().gameObject.AddComponent<ChoiceUserDialog>();
                // The field is non-public on the View base type, so it is set to true through
                // reflection.
                typeof(valrovia.ViewSystem.View).GetField("invisibleOnStart", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, true);
                dialog.transform.SetParent(manager.transform);
            });
            player.Start("UserDialog");
            // Install must come after Start, because manager is only assigned when the registered
            // builder runs during Start.
            UserDialogSystemInstaller.Install(StaticContext.Container, manager);
            return (player, dialog);
        }

        /// <summary>
        /// Text returns the text of a named child of the choice dialog, such as title or okText.
        /// </summary>
        private static string Text(string name) => Player.Session.Find(Choice + "/" + name).GetComponent<Text>().text;
    }
}
