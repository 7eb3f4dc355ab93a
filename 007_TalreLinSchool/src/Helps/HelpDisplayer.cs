using System;
using UnityEngine;

namespace TalreLin.School.Helps
{
    /// <summary>
    /// A help panel of the activity (its GameObject), shown and hidden from the control panel;
    /// OnHide tells when it closes.
    /// </summary>
    public class HelpDisplayer : MonoBehaviour
    {
        public event Action OnHide;

        public void ShowHelp()
        {
            gameObject.SetActive(true);
        }

        public void HideHelp()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            gameObject.SetActive(false);
            OnHide?.Invoke();
        }
    }
}
