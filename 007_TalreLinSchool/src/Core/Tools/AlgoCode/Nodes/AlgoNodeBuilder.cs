namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Makes the node of one function name (Token) of the program from the call's arguments.
    /// </summary>
    public abstract class AlgoNodeBuilder
    {
        public abstract string Token { get; }

        public abstract AlgoNode Build(object[] arguments);
    }
}
