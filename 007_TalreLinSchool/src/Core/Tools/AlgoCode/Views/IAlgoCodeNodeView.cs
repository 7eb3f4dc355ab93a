/*
 * Base node view with a settable token string, its RectTransform and its parent view.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeNodeView
    {
        string Token { get; set; }

        RectTransform RectTransform { get; }
        IAlgoCodeNodeView Parent { get; }
    }
}
