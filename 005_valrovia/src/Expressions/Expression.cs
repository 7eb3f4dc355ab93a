using valrovia.Graphs;

namespace valrovia.Expressions
{
    /// <summary>
    /// Holds callbacks for resolving variables and functions. By default both return null, so an
    /// unconfigured context makes every variable and function evaluate to null.
    /// </summary>
    public class EvaluationContext {

        /// <summary>
        /// Permet de déclarer une fonction qui invoque une fonction
        /// </summary>
        /// <param name="name">Nom de la fonction</param>
        /// <param name="arguments">Arguments de la fonction</param>
        /// <param name="context">Contexte d'évaluation</param>
        public delegate object FunctionDelegate(string name, ExpressionNode[] arguments, EvaluationContext context);

        /// <summary>
        /// Permet de déclarer une fonction qui évalue la valeur d'un paramètre
        /// </summary>
        /// <param name="name">Nom du paramètre</param>
        /// <param name="context">Contexte d'évaluation</param>
        public delegate object ParameterDelegate(string name, EvaluationContext context);

        /// <summary>
        /// Permet de déclarer une fonction qui évalue la valeur d'un paramètre d'une expression
        /// </summary>
        /// <remarks>
        /// 07/03/2014 version 1.0
        ///     Délegation permettant d'évaluer la valeur du parametre dont le nom est envoyé en paramètre de la fonction et le context.
        /// </remarks>
        /// <value>Fonction d'évaluation des paramètres</value>
        public ParameterDelegate EvaluateParameter = delegate(string name, EvaluationContext context)
        {
            return null;
        };

        /// <summary>
        /// Permet de déclarer une fonction qui invoque une fonction
        /// </summary>
        /// <remarks>
        /// 07/03/2014
        ///     Délegation permettant d'invoquer la fonction dont le nom est envoyé en parametre de la fonction, les arguments et le context
        /// </remarks>
        /// <value>Fonction d'invocation des fonctions</value>
        public FunctionDelegate InvokeFunction = delegate(string name, ExpressionNode[] args, EvaluationContext context) {
            return null;
        };
    }

    public class Expression
    {
        private ExpressionNode root;

        /// <summary>
        /// Creates an expression with no root, so Evaluate and IsBoolean fail until Root is
        /// assigned.
        /// </summary>
        internal Expression() { }

        public Expression(string expr)
        {
            this.root = new Parser().BuildTree(expr);
        }

        /// <summary>
        /// Without a context, any variable or function in the tree evaluates to null.
        /// </summary>
        public object Evaluate(EvaluationContext context = null) {
            return this.root.Evaluate(context);
        }

        public bool IsBoolean { get { return root.IsBoolean(); } }

        public ExpressionNode Root { get { return root; } internal set { root = value; } }

        public void Accept(IExpressionVisitor visitor) { visitor.Visit(this); }
    }
}
