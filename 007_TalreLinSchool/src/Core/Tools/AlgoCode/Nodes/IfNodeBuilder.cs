/*
 * Builds a branch node from the first argument converted to bool, the second as then node and an
 * optional third as else node; without a third, else stays null.
 */
using System;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// "If(condition, then)" or "If(condition, then, else)".
    /// </summary>
    public class IfNodeBuilder : AlgoNodeBuilder
    {
        public override string Token => "If";

        public override AlgoNode Build(object[] arguments)
        {
            return new IfNode(Convert.ToBoolean(arguments[0]), (AlgoNode)arguments[1], arguments.Length > 2 ? (AlgoNode)arguments[2] : null);
        }
    }
}
