using System.Linq;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// "Sequence(a, b, ...)": every argument is a node.
    /// </summary>
    public class SequenceNodeBuilder : AlgoNodeBuilder
    {
        public override string Token => "Sequence";

        public override AlgoNode Build(object[] arguments)
        {
            return new SequenceNode(arguments.Cast<AlgoNode>().ToArray());
        }
    }
}
