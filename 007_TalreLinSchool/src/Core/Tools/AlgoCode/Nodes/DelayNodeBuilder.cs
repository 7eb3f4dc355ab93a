/*
 * Builds a delay node from the first argument converted to float, so an integer such as 2 or a
 * numeric string also works.
 */
using System;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// "Delay(seconds)".
    /// </summary>
    public class DelayNodeBuilder : AlgoNodeBuilder
    {
        public override string Token => "Delay";

        public override AlgoNode Build(object[] arguments)
        {
            return new DelayNode(Convert.ToSingle(arguments[0]));
        }
    }
}
