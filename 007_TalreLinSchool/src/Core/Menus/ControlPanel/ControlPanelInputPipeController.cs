using System;
using TalreLin.School.Core.Menus.ControlPanel.Interface;
using TalreLin.School.Core.Tools.Pipes2D;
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

        /// <summary>
        /// The pipe last clicked, whose numbers the written input makes.
        /// </summary>
        public IPipe CurrentPipe { get; set; }

        public void SetStyle(Style style)
        {
            CurrentStyle = style;
            onInputVisibleChanged?.Invoke(style == Style.Write);
        }
    }
}
