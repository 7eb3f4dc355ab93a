using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Runs its then node when the condition holds, else its else node (if any).
    /// </summary>
    public class IfNode : AlgoNode
    {
        private readonly bool condition;
        private readonly AlgoNode thenNode;
        private readonly AlgoNode elseNode;

        public IfNode(bool condition, AlgoNode thenNode, AlgoNode elseNode)
        {
            this.condition = condition;
            this.thenNode = thenNode;
            this.elseNode = elseNode;
        }

        public override async UniTask Execute()
        {
            if (condition)
            {
                await thenNode.Execute();
            }
            else if (elseNode != null)
            {
                await elseNode.Execute();
            }
        }
    }
}
