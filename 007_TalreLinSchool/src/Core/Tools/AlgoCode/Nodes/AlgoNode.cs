using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// One instruction of an algo program; its fields are injected once the program is built.
    /// </summary>
    public abstract class AlgoNode
    {
        public abstract UniTask Execute();
    }
}
