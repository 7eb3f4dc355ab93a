/*
 * Builds a repeat node from a count converted to int and the node to repeat; Convert.ToInt32
 * rounds to even, so 2.5 gives 2.
 */
using System;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// "Repeat(count, node)".
    /// </summary>
    public class RepeatNodeBuilder : AlgoNodeBuilder
    {
        public override string Token => "Repeat";

        public override AlgoNode Build(object[] arguments)
        {
            return new RepeatNode(Convert.ToInt32(arguments[0]), (AlgoNode)arguments[1]);
        }
    }
}
