using System;
using System.Linq;
using System.Collections.Generic;

namespace valrovia.Expressions
{
    public class ExpressionUnaryOperator : ExpressionOperator
    {

        private ExpressionNode operand;

        public ExpressionNode Operand
        {
            get { return operand; }
            internal set { operand = value; }
        }

	    /// <summary>
	    /// Throws FormatException for a token that is not a unary operator, after marking the type
	    /// as None.
	    /// </summary>
	    public ExpressionUnaryOperator(int id, Token token,ExpressionNode operand) : base(id, token)
	    {
            if (!token.IsUnaryOperator()) {
                type = Token.None;
                throw new FormatException("Bad token type");
            }
            this.operand = operand;
        }

        /// <summary>
        /// Leaves the operand null; it must be assigned through Operand before Evaluate is called.
        /// </summary>
        internal ExpressionUnaryOperator(int id, Token token) : base(id, token)
        {
            if (!token.IsUnaryOperator())
            {
                type = Token.None;
                throw new FormatException("Bad token type");
            }
        }


	    /// <summary>
	    /// Evaluates the unary operator
	    /// </summary>
	    /// <returns>Return the evaluation result</returns>
	    /// <param name="context">Evaluation context</param>
        /// <remarks>
        /// 07/03/2014 version 1.0
        ///     Prise en charge des parametres
        ///     L'injection du context est à présent obligatoire pour evaluer une expression
        /// </remarks>
        public override object Evaluate(EvaluationContext context)
        {
		    // Any unary operator other than NEG is treated as NOT: the operand is converted to
		    // bool and negated.
		    if (this.type == Token.NEG)
		    {
                return NumericOperations.Negate(operand.Evaluate(context));
		    }
		    else
		    {
                return !System.Convert.ToBoolean(operand.Evaluate(context));
		    }
	    }
	
	
	    /// <summary>
	    /// Determines if the operator is a boolean
	    /// </summary>
	    /// <returns>True if the operator is a boolean, false else</returns>
        public override bool IsBoolean()
        {
            return (this.type == Token.NOT);
        }

        public override void Accept(IExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }



    public class ExpressionBinaryOperator : ExpressionOperator
    {
        private ExpressionNode left;

        private ExpressionNode right;

        public ExpressionNode Left
        {
            get { return left; }
            internal set { left = value; }
        }

        public ExpressionNode Right
        {
            get { return right; }
            internal set { right = value; }
        }

	    /// <summary>
	    /// Throws FormatException for a non-binary token. Left and right are not checked for null
	    /// here.
	    /// </summary>
	    public ExpressionBinaryOperator(int id, Token token, ExpressionNode left, ExpressionNode right) : base(id, token)
	    {
		
            if (!token.IsBinaryOperator()) {
                type = Token.None;
                throw new FormatException("Bad token type");
            }
            this.left = left;
            this.right = right;
		
	    }

        /// <summary>
        /// Leaves both children null; they must be assigned before Evaluate is called.
        /// </summary>
        internal ExpressionBinaryOperator(int id, Token token) : base(id, token)
        {
            if (!token.IsBinaryOperator())
            {
                type = Token.None;
                throw new FormatException("Bad token type");
            }
        }

        /// <summary>
        /// Evaluates the binary operator
        /// </summary>
        /// <returns>Return the evaluation result</returns>
        /// <param name="context">Evaluation context</param>
        /// <remarks>
        /// 07/03/2014 version 1.0
        ///     Prise en charge des parametres
        ///     L'injection du context est à présent obligatoire pour evaluer une expression
        /// </remarks>
        public override object Evaluate(EvaluationContext context)
        {

            switch (this.type)
            {

                // ==		
                case Token.PS_Equal:
                    return NumericOperations.Compare(left.Evaluate(context), right.Evaluate(context)) == 0;

                // !=		
                case Token.PS_Different:
                    return NumericOperations.Compare(left.Evaluate(context), right.Evaluate(context)) != 0;

                // <		
                case Token.PS_Less:
                    return NumericOperations.Compare(left.Evaluate(context), right.Evaluate(context)) < 0;

                // <=		
                case Token.PS_LessOrEqual:
                    return NumericOperations.Compare(left.Evaluate(context), right.Evaluate(context)) <= 0;

                // >		
                case Token.PS_Greater:
                    return NumericOperations.Compare(left.Evaluate(context), right.Evaluate(context)) > 0;

                // >=		
                case Token.PS_GreaterOrEqual:
                    return NumericOperations.Compare(left.Evaluate(context), right.Evaluate(context)) >= 0;

                // -		
                case Token.Op_Subtract:
                    return NumericOperations.Substract(left.Evaluate(context), right.Evaluate(context));

                // *		
                case Token.Op_Multiply:
                    return NumericOperations.Multiply(left.Evaluate(context), right.Evaluate(context));

                // /		
                case Token.Op_Divide:
                    // The dividend is converted to double first, so for example 7 / 2 gives 3.5
                    // and not 3.
                    return NumericOperations.Divide(System.Convert.ToDouble(left.Evaluate(context)), right.Evaluate(context));

                // %		
                case Token.Op_Modulo:
                    return NumericOperations.Modulo(left.Evaluate(context), right.Evaluate(context));

                // ^		
                case Token.Op_Power:
                    return NumericOperations.Power(left.Evaluate(context), right.Evaluate(context));

                // or
                case Token.LP_Or:
                    // Uses short-circuit evaluation, so the right side is not evaluated once the
                    // left side decides the result.
                    return (System.Convert.ToBoolean(left.Evaluate(context)) || System.Convert.ToBoolean(right.Evaluate(context)));

                // and
                case Token.LP_And:
                    return (System.Convert.ToBoolean(left.Evaluate(context)) && System.Convert.ToBoolean(right.Evaluate(context)));

                // Addition, concatenation (default operation)
                case Token.Op_Add:
                    // Plus means concatenation only when the left value is a string, e.g. "a" + 1
                    // gives "a1"; otherwise it is numeric addition.
                    object operandLeft = left.Evaluate(context);
                    object operandRight = right.Evaluate(context);

                    if (operandLeft is string)
                    {
                        return operandLeft +""+ operandRight;
                    }
                    else
                    {
                        return NumericOperations.Add((object)operandLeft, (object)operandRight);
                    }

                // Operator types with no case here evaluate to null.
                default:
                    return null;
            }
        }


	    /// <summary>
	    /// Determines if the operator is a boolean
	    /// </summary>
	    /// <returns>True if the operator is a boolean, false else</returns>
        public override bool IsBoolean()
        {
            return Token.IsBooleanOperator(type);
        }

        public override void Accept(IExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class ExpressionFunction : ExpressionOperator
    {
        
        /// <summary>
        /// The name of the function
        /// </summary>
        private string name;

        /// <summary>
        /// Arguments of the function
        /// </summary>
        private ExpressionNode[] args;

        /// <summary>
        /// Setting Args copies the sequence into an array, so later changes to the source do not
        /// affect the node.
        /// </summary>
        public IEnumerable<ExpressionNode> Args {
            get { return args.AsEnumerable(); }
            internal set { args = value.ToArray(); }
        }


        public ExpressionFunction(int id, Token token, ExpressionNode[] arguments) : base(id, token) {

            if (token.Type != Token.Function) {
                type = Token.None;
                throw new FormatException("Bad token type");
            }

            name = token.Text;
            args = arguments;
        }

        /// <summary>
        /// Name and args stay null with this constructor, so they must be set before Evaluate is
        /// called.
        /// </summary>
        internal ExpressionFunction(int id, Token token) : base(id, token)
        {
            if (token.Type != Token.Function)
            {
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
            // Functions are resolved only through the context, so without a context the result is
            // null.
            if (context == null) return null;

            return context.InvokeFunction(name, args, context);
        }

        /// <summary>
        /// Determines if the operator is a boolean
        /// </summary>
        /// <returns>True if the operator is a boolean, false else</returns>
        public override bool IsBoolean()
        {
            return false;
        }

        public override void Accept(IExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
