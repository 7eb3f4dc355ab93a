using System;
using valrovia.Graphs;

namespace valrovia.Expressions
{
    /// <summary>
    /// Outils d'évaluation d'expression
    /// </summary>
    public abstract class ExpressionNode
    {
        /// <summary>
        /// Identifiant de l'ExpressionNode
        /// </summary>
        protected int id;

        /// <summary>
        /// Token
        /// </summary>
        protected Token token;

        /// <summary>
        /// Type de l'ExpressionNode
        /// </summary>
        protected int type;

        /// <summary>
        /// Type starts as the token's type; subclasses set it to Token.None before throwing when
        /// the token does not fit.
        /// </summary>
        public ExpressionNode(int id, Token token)
        {
            this.id = id;
            this.token = token;
            this.type = token.Type;
        }

        public int Id { get { return id; } }

        public Token Token { get { return token; } }

        /// <summary>
        /// The internal setter lets tree-editing code change the node kind without creating a new
        /// token.
        /// </summary>
        public int Type { get { return type; } internal set { type = value; } }


        /// <summary>
        /// Evalue le noeud de l'arbre
        /// </summary>
        /// <returns>Résultat de l'évaluation</returns>
        /// <param name="context">EvaluationContext (obligatoire jusqu'a la prochaine version majeure)</param>
        public abstract object Evaluate(EvaluationContext context);

        /// <summary>
        /// Retourne si le noeud est un booléen
        /// </summary>
        /// <returns><c>true</c>, si c'est un booléen, ou <c>false</c> si ce n'est pas un booléen.</returns>
        public abstract bool IsBoolean();

        /// <summary>
        /// Accepts the visitor.
        /// </summary>
        /// <returns>The visitor.</returns>
        /// <param name="visitor">Visitor.</param>
        public abstract void Accept(IExpressionVisitor visitor);
    }
}
