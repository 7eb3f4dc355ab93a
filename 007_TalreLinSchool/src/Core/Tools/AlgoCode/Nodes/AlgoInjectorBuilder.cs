using System.Linq;
using valrovia.Expressions;
using Zenject;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Builds the node tree of a program written as an expression: each function call becomes the library's node of
    /// that name, made from its evaluated arguments (inner calls first) and injected by the container. Parameters are
    /// resolved by the given context.
    /// </summary>
    public class AlgoInjectorBuilder
    {
        private readonly DiContainer container;
        private readonly Expression expression;
        private readonly IAlgoNodeLibrary library;
        private readonly EvaluationContext context;

        public AlgoInjectorBuilder(DiContainer container, Expression expression, IAlgoNodeLibrary library, EvaluationContext context)
        {
            this.container = container;
            this.expression = expression;
            this.library = library;
            this.context = context;
        }

        public AlgoNode Build()
        {
            var buildContext = new EvaluationContext {
                EvaluateParameter = context.EvaluateParameter,
                InvokeFunction = (name, arguments, evaluationContext) => {
                    AlgoNode node = library.Instantiate(name, arguments.Select(argument => argument.Evaluate(evaluationContext)).ToArray());
                    container.Inject(node);
                    return node;
                }
            };
            return (AlgoNode)expression.Evaluate(buildContext);
        }
    }
}
