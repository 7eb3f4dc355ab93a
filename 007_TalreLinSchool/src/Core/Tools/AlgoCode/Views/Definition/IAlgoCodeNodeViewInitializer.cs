/*
 * Two initializer contracts: a non-generic one taking any node view, and a generic one,
 * contravariant in N, taking a specific view type.
 */
namespace TalreLin.School.Core.Tools.AlgoCode.Views.Definition
{
    public interface IAlgoCodeNodeViewInitializer
    {
        void Initialize(IAlgoCodeNodeView nodeView);
    }

    public interface IAlgoCodeNodeViewInitializer<in N> : IAlgoCodeNodeViewInitializer
        where N : IAlgoCodeNodeView
    {
        void Initialize(N nodeView);
    }
}
