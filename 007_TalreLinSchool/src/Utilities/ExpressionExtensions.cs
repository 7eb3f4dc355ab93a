/*
 * Renders an Expression tree as readable text. Each Humanize extension call builds a fresh
 * ExpressionHumanizer, which walks the tree as a visitor and appends to a StringBuilder: numbers
 * go through Humanizer with the chosen display type and culture, variables appear as written or as
 * question marks, and binary operators are written infix. A stack of the binary nodes being
 * visited lets each operator compare its precedence with its parent's to decide on brackets. Unary
 * operators and functions throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Humanizer;
using valrovia.Expressions;

namespace TalreLin.School.Utilities
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// A call with no extra arguments binds here, since C# prefers the overload with no omitted
        /// optional parameters.
        /// </summary>
        public static string Humanize(this Expression expression)
        {
            return new ExpressionHumanizer().Humanize(expression);
        }

        public static string Humanize(this Expression expression,
            Humanizer.DisplayTypeEnum displayType = DisplayTypeEnum.Numerical, 
            System.Globalization.CultureInfo culture = null,
            ExpressionDisplayTypeOptions options = ExpressionDisplayTypeOptions.None)
        {
            return new ExpressionHumanizer().Humanize(expression, displayType, culture, options);
        }

       
    }

    internal class ExpressionHumanizer : IExpressionVisitor
    {
        public ExpressionHumanizer()
        {
            output = new StringBuilder();
            stack = new Stack<ExpressionNode>();
        }

        public string Humanize(Expression expression,
            DisplayTypeEnum displayType = DisplayTypeEnum.Numerical,
            System.Globalization.CultureInfo culture = null,
            ExpressionDisplayTypeOptions options = ExpressionDisplayTypeOptions.None)
        {
            // Resetting the fields, stack and buffer first lets one instance humanize several
            // expressions in turn.
            this.displayType = displayType;
            this.culture = culture;
            this.options = options;
            stack.Clear();
            output.Length = 0;
            expression.Accept(this);
            return output.ToString();
        }

        public void Visit(Expression expression)
        {
            expression.Root.Accept(this);
        }

        public void Visit(ExpressionOperand operand)
        {
            // Number tokens are cast to int before being humanized in the chosen display type and
            // culture.
            if (operand.Token.Type == TokenType.Number)
            {
                int num = (int) operand.Value;
                output.Append(num.Humanize(displayType, culture));
            }
            else if (operand.Token.Type == TokenType.Variable 
                && (options & ExpressionDisplayTypeOptions.ReplaceVariablesByQuestionMarks) == ExpressionDisplayTypeOptions.ReplaceVariablesByQuestionMarks)
            {
                output.Append("?");
            }
            else
            {
                output.Append(operand.Token.Text);
                return;
            }
                
            return;
        }

        public void Visit(ExpressionBinaryOperator binary)
        {
            Token token = binary.Token;
            // The root has no enclosing operator, so it compares with itself and gets brackets
            // only when its token carries the Parenthesis flag.
            Token parentToken = ((stack.Count > 0) ? stack.Peek().Token : token);
            stack.Push(binary);
            // For a * (b + c) the + node sees * as its parent and is wrapped wherever * has the
            // higher precedence.
            bool inBrackets = parentToken.Precedence() > token.Precedence() || token.Parenthesis;
            if (inBrackets)
            {
                output.Append(Token.GetTokenText(2));
            }

            binary.Left.Accept(this);
            // Numerical output keeps operators tight, as 3+4; other display types put a space on
            // each side.
            if(displayType == DisplayTypeEnum.Numerical)
            {
                output.Append(binary.Token.Text);
            }
            else
            {
                output.Append(" ");
                output.Append(binary.Token.Text);
                output.Append(" ");
            }
           
            binary.Right.Accept(this);
            if (inBrackets)
            {
                output.Append(Token.GetTokenText(3));
            }

            // Popping after both operands restores the right parent for sibling subtrees.
            stack.Pop();
        }

        public void Visit(ExpressionUnaryOperator unary)
        {
            throw new NotSupportedException();
        }

        public void Visit(ExpressionFunction function)
        {
            throw new NotSupportedException();
        }

        private StringBuilder output;

        private Stack<ExpressionNode> stack;
        
        private Humanizer.DisplayTypeEnum displayType;
        private System.Globalization.CultureInfo culture;
        private ExpressionDisplayTypeOptions options;
    }
}
