/*
 * Node builder library that registers the drawing node together with the if, repeat, delay,
 * sequence and debug-log node builders.
 */
using TalreLin.School.Core.Tools.AlgoCode.Nodes;

namespace TalreLin.School.Core.Tools.DrawBoard.Nodes
{
	public class AlgoDrawNodeLibrary : AlgoNodeBuilderLibrary
	{
		public AlgoDrawNodeLibrary()
		{
			Add(new DrawNodeBuilder());
			Add(new IfNodeBuilder());
			Add(new RepeatNodeBuilder());
			Add(new DelayNodeBuilder());
			Add(new SequenceNodeBuilder());
			Add(new DebugLogNodeBuilder());
		}
	}
}
