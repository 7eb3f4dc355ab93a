using TalreLin.Accessibility;
using TalreLin.School.Products.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>The screen reader's parts of the sign-in scene.</summary>
    public static partial class Scenes
    {
        /// <summary>The sign-in form's teacher toggle for the screen reader (Canvas/Login/TeacherToggleBypass: a plain button
        /// clicking the toggle's accessible element), and the product choice's accessible group (its title), on while the
        /// choice shows.</summary>
        private static void AccessibleSignIn(Transform canvas)
        {
            Transform login = canvas.Find("Login");
            var bypass = Button("TeacherToggleBypass", login).gameObject.AddComponent<AccessibleBypassPointerClickHandlerButton>();
            Set(bypass, "component", bypass.GetComponent<Button>()).target = login.Find("TeacherToggle").gameObject.AddComponent<UAP_BaseElement>();
            var viewer = canvas.GetComponentInChildren<ProductViewer>();
            viewer.transform.Find("Title").gameObject.AddComponent<UAP_BaseElement>();
            Set(Set(viewer.gameObject.AddComponent<AccessibleUIGroupRootViewAdapter>(), "view", viewer), "groupRoot", viewer.gameObject.AddComponent<AccessibleUIGroupRoot>());
        }
    }
}
