/*
 * A program node that runs one child node a fixed number of times, each run awaited before the
 * next starts.
 */
using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Runs its node count times.
    /// </summary>
    public class RepeatNode : AlgoNode
    {
        private readonly int count;
        private readonly AlgoNode node;

        public RepeatNode(int count, AlgoNode node)
        {
            this.count = count;
            this.node = node;
        }

        public override async UniTask Execute()
        {
            // A count of 0 or less runs nothing; e.g. a count of 3 runs the node three times in a
            // row.
            for (int i = 0; i < count; i++)
            {
                await node.Execute();
            }
        }
    }
}
