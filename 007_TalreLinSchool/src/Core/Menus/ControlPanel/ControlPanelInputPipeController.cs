using System;
using TalreLin.School.Core.Menus.ControlPanel.Interface;
using UnityEngine;

namespace TalreLin.School.Core.Menus.ControlPanel
{
    /// <summary>
    /// How the activity's pipes make numbers: one per click (Pipe) or a number written on the
    /// keypad (Write). onInputVisibleChanged tells whether the written input is on.
    /// </summary>
    public class ControlPanelInputPipeController : MonoBehaviour, IControlPanelInputStyleController
    {
        public enum Style
        {
            Pipe,
            Write,
        }

        public event Action<bool> onInputVisibleChanged;

        public Style CurrentStyle { get; private set; } = Style.Pipe;

        public void SetStyle(Style style)
        {
            CurrentStyle = style;
            onInputVisibleChanged?.Invoke(style == Style.Write);
        }
    }
}
