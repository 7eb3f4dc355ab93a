/*
 * A node container view that also exposes a RectTransform for its actions.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeNodeActionContainer : IAlgoCodeNodeContainer, IAlgoCodeNodeView
    {
        RectTransform ActionContainer { get; }
    }
}
