/*
 * A program node that logs its message when run and finishes at once.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Writes a message to the log.
    /// </summary>
    public class DebugLogNode : AlgoNode
    {
        private readonly object message;

        public DebugLogNode(object message)
        {
            this.message = message;
        }

        public override UniTask Execute()
        {
            // Debug.Log takes any object and logs its string form, then the node completes
            // synchronously.
            Debug.Log(message);
            return UniTask.CompletedTask;
        }
    }
}
