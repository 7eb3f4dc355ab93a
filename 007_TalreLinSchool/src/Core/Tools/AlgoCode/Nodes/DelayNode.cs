/*
 * A program node that holds the program back for the given number of seconds.
 */
using System;
using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Waits some seconds.
    /// </summary>
    public class DelayNode : AlgoNode
    {
        private readonly float seconds;

        public DelayNode(float seconds)
        {
            this.seconds = seconds;
        }

        public override async UniTask Execute()
        {
            // The wait is asynchronous, so the frame goes on; e.g. 0.5 waits half a second.
            await UniTask.Delay(TimeSpan.FromSeconds(seconds));
        }
    }
}
