using System;
using System.Globalization;
using valrovia.Graphs;

namespace valrovia.Expressions
{
    public class ExpressionOperand : ExpressionNode
    {

        private object value;

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

	    /// <summary>
	    /// Parses the token text right away, so an invalid literal throws from the constructor.
	    /// </summary>
	    public ExpressionOperand(int id, Token token)
            : base(id, token)
        {
            RefreshValue();
        }
	
        /// <summary>
        /// Numbers are parsed with the invariant culture, so "1.5" reads the same on every device
        /// locale. Nil keeps a null value. Any other token type sets type to None and throws.
        /// </summary>
        internal void RefreshValue() {
            switch (type)
            {
                case Token.Constant_Boolean:
                    value = Boolean.Parse(token.Text);
                    break;

                case Token.Constant_Int:
                    value = int.Parse(token.Text, NumberFormatInfo.InvariantInfo);
                    break;

                case Token.Constant_Float:
                    value = double.Parse(token.Text, NumberFormatInfo.InvariantInfo);
                    break;

                case Token.Constant_String:
                    value = token.Text;
                    break;

                // A variable keeps its name as its value; the actual value is looked up at
                // evaluation time.
                case Token.Var_Local:
                    value = token.Text;
                    break;

                case Token.Constant_Nil:
                    break;

                default:
                    type = Token.None;
                    throw new FormatException("Bad token type");
            }
        }
	
	
	    /// <summary>
	    /// Evaluates the operator
	    /// </summary>
	    /// <returns>Return the result of the evaluation</returns>
	    /// <param name="context">Evaluation Context</param>
        /// <remarks>
        /// 07/03/2014 version 1.0
        ///     Prise en charge des parametres
        ///     L'injection du context est à présent obligatoire pour evaluer une expression
        /// </remarks>
        public override object Evaluate(EvaluationContext context)
        {
            if (this.type == Token.Var_Local)
            {
                // A variable cannot be resolved without a context, so it evaluates to null.
                if (context == null) return null;

                return context.EvaluateParameter(value as string, context);
            }
            else
            {
                return value;
            }
        }
	
	
	    /// <summary>
	    /// Determines if the operator is a boolean
	    /// </summary>
	    /// <returns>True if the operator is a boolean, false else</returns>
        public override bool IsBoolean()
        {
            // Nil and variables count as boolean because their value type is unknown until
            // evaluation.
            return (this.type == Token.Constant_Nil || this.type == Token.Constant_Boolean || this.type == Token.Var_Local);
        }


        public override void Accept(IExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
