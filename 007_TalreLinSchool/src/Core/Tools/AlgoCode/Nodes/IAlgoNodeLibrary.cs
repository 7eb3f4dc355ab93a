/*
 * Tests whether a token is defined, and builds an AlgoNode from a token plus an argument array.
 */
using VALROVIA.Types;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    public interface IAlgoNodeLibrary
    {
        bool Defines(string token);
        AlgoNode Instantiate(string token, object[] arguments);
    }
}
