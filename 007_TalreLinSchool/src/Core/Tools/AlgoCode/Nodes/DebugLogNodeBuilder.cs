/*
 * Builds a log node from the call's first argument; extra arguments are ignored, and a call with
 * none throws.
 */
namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// "DebugLog(message)".
    /// </summary>
    public class DebugLogNodeBuilder : AlgoNodeBuilder
    {
        public override string Token => "DebugLog";

        public override AlgoNode Build(object[] arguments)
        {
            return new DebugLogNode(arguments[0]);
        }
    }
}
