/*
 * Gets and sets the displayed text, and sets its color.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.TextDisplayer
{
    public interface ITextDisplayer
    {
        string GetText();
        void SetText(string text);
        void SetTextColor(Color color);
    }
}
