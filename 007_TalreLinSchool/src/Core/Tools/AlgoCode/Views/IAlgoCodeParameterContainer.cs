/*
 * A node container view that also exposes a RectTransform for its parameters.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeParameterContainer : IAlgoCodeNodeContainer, IAlgoCodeNodeView
    {
        RectTransform ParameterContainer { get; }
    }
}
