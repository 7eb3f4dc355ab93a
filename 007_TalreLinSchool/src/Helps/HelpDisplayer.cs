using System;
using UnityEngine;

namespace TalreLin.School.Helps
{
    /// <summary>
    /// A help window of the activity: its GameObject stays as the window's owner sets it (the orientation selector
    /// activates the chosen one), and the window's content, its children, shows and hides from the control panel,
    /// hidden at first; OnHide tells when it closes.
    /// </summary>
    public class HelpDisplayer : MonoBehaviour
    {
        public event Action OnHide;

        private bool shown;

        private void Awake()
        {
            Show(false);
        }

        public void ShowHelp()
        {
            Show(true);
        }

        public void HideHelp()
        {
            if (!shown)
            {
                return;
            }
            Show(false);
            OnHide?.Invoke();
        }

        private void Show(bool visible)
        {
            shown = visible;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(visible);
            }
        }
    }
}
