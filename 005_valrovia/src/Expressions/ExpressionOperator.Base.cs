/*
 * Abstract expression node for operators, exposing a precedence taken from its token.
 */
using UnityEngine;

namespace valrovia.Expressions
{
    public abstract class ExpressionOperator : ExpressionNode
    {
        /// <summary>
        /// Computed on every read, not cached.
        /// </summary>
        public int Precedence => token.Precedence();

        public ExpressionOperator(int id, Token token) : base(id, token)
        {
        }
    }
}
