/*
 * Builds a DrawNode for the "Draw" token. Exactly one argument is accepted, and it must be a
 * string naming a direction, or the cast or the parse throws.
 */
using System;
using TalreLin.School.Core.Tools.AlgoCode.Nodes;

namespace TalreLin.School.Core.Tools.DrawBoard.Nodes
{
    public class DrawNodeBuilder : AlgoNodeBuilder
    {
        public override string Token => "Draw";
        
        public override AlgoNode Build(object[] arguments)
        {
            if (arguments.Length != 1)
            {
                throw new ArgumentException($"Invalid number of arguments: is {arguments.Length} and must be 1");
            }

            return new DrawNode((string)arguments[0]);
        }
    }
}
