/*
 * A node view holding children, with a child count and a RectTransform container for each index.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeNodeContainer : IAlgoCodeNodeView
    {
        int ChildrenCount { get; }

        RectTransform GetContainer(int index);
    }
}
