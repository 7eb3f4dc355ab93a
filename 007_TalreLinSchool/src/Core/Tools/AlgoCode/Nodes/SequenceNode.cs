/*
 * A program node that runs its children in array order, awaiting each before starting the next, so
 * a delay in one holds back the rest.
 */
using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Runs its nodes one after the other.
    /// </summary>
    public class SequenceNode : AlgoNode
    {
        private readonly AlgoNode[] nodes;

        public SequenceNode(AlgoNode[] nodes)
        {
            this.nodes = nodes;
        }

        public override async UniTask Execute()
        {
            // An empty array completes at once.
            foreach (var node in nodes)
            {
                await node.Execute();
            }
        }
    }
}
