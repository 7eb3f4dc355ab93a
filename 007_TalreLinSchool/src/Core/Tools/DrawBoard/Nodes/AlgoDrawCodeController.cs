/*
 * Builds an executable node tree from an expression using the drawing node library and runs it on
 * demand; SetCode must be called before Execute, which awaits the built node.
 */
using Cysharp.Threading.Tasks;
using TalreLin.School.Core.Tools.AlgoCode.Nodes;
using UnityEngine;

namespace TalreLin.School.Core.Tools.DrawBoard.Nodes
{
	public class AlgoDrawCodeController : MonoBehaviour
	{
		[global::Zenject.Inject] private global::Zenject.DiContainer container;

		private valrovia.Expressions.Expression codeExpression;
		private AlgoNode                    codeNode;
		private readonly IAlgoNodeLibrary library = new AlgoDrawNodeLibrary();

		public bool debug;

		public void SetCode(valrovia.Expressions.Expression code)
		{
			var evaluationContext = new valrovia.Expressions.EvaluationContext {
				EvaluateParameter = (s, context) => {
					// Parameter names that match a DrawNode.Direction value, ignoring case,
					// evaluate to their own string; any other name evaluates to null.
					if (System.Enum.TryParse<DrawNode.Direction>(s, true, out var o))
					{
						return s;
					}
					
					return null;
				}
			};
			
			codeExpression = code;
			codeNode = new AlgoInjectorBuilder(container, codeExpression, library, evaluationContext).Build();
		}

		public async UniTask Execute()
		{
			await codeNode.Execute();
		}

		private void OnValidate()
		{
			if (debug)
			{
				debug = false;
				Execute();
			}
		}
	}
}
