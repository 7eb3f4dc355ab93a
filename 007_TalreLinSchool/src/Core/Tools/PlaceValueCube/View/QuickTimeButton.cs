/*
 * Button-driven quick-time prompt: launching it runs the base canvas launch and starts listening
 * for a click, and a click counts as success.
 */
using TalreLin.School.Utilities.QuickTimeButton;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class QuickTimeButton : QuickTimeButtonCanvas
    {
        [SerializeField]
        private Button button;
        
        public override void Launch()
        {
            base.Launch();
            button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            Success();
        }
    }
}
