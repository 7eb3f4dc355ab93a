/*
 * Turns expression text into a tree of ExpressionNode objects. Tokenize first cuts the text into
 * tokens; then ParseBinary and ParseUnary read them by recursive descent, sharing the token list,
 * the read position and the Id counter. ParseBinary climbs operator precedence, while ParseUnary
 * reads signs, brackets, calls and leaves. Malformed text surfaces as FormatException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace valrovia.Expressions
{
    /// <summary>
    /// Reads an expression's text into a node tree: numbers, "strings", true/false, nil, variables, function calls
    /// name(a, b), unary - and !/not, binary operators by precedence (^ to the right, the others to the left) and brackets.
    /// Nodes are numbered in the order they are made.
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// State of one BuildTree call, which resets all three, so one Parser can read several
        /// texts in turn.
        /// </summary>
        private List<Token> tokens;
        private int position;
        private int nextId;

        public ExpressionNode BuildTree(string text)
        {
            tokens = Tokenize(text);
            position = 0;
            nextId = 0;
            ExpressionNode root = ParseBinary(1);
            // Leftover tokens mean the text isn't one expression: "1 2" stops after 1 and throws
            // on 2.
            if (position < tokens.Count)
            {
                throw new FormatException("Unexpected token " + tokens[position].Text);
            }
            return root;
        }

        private ExpressionNode ParseBinary(int minPrecedence)
        {
            ExpressionNode left = ParseUnary();
            // NEG and NOT have a precedence but aren't binary, so the loop stops at them, as it
            // does at an operator looser than minPrecedence.
            while (position < tokens.Count && tokens[position].IsBinaryOperator() && tokens[position].Precedence() >= minPrecedence)
            {
                Token op = tokens[position++];
                int precedence = op.Precedence();
                // The right side admits only tighter operators, except ^, which readmits its own
                // precedence: 1 - 2 - 3 becomes (1 - 2) - 3, but 2 ^ 3 ^ 2 becomes 2 ^ (3 ^ 2).
                ExpressionNode right = ParseBinary(op.Type == Token.Op_Power ? precedence : precedence + 1);
                // Children are numbered before their operator: in 1 + 2 the operands get Ids 0 and
                // 1, the + gets 2.
                left = new ExpressionBinaryOperator(nextId++, op, left, right);
            }
            return left;
        }

        private ExpressionNode ParseUnary()
        {
            Token token = Next();
            // A - counts as a sign only where an operand is expected; after an operand,
            // ParseBinary has already taken it as subtraction.
            if (token.Type == Token.Op_Subtract || token.Type == Token.NOT)
            {
                // The sign gets its own NEG token so it takes precedence 7, not the 5 of
                // subtraction.
                Token op = new Token(token.Text, token.Type == Token.NOT ? Token.NOT : Token.NEG);
                // The operand binds tighter than the sign except for a power: -2^2 is -(2^2).
                ExpressionNode operand = ParseBinary(op.Precedence() + 1);
                return new ExpressionUnaryOperator(nextId++, op, operand);
            }
            if (token.Type == Token.LeftParenthesis)
            {
                // Brackets make no node: their content, parsed from the lowest precedence again,
                // is only flagged on its token.
                ExpressionNode inner = ParseBinary(1);
                Expect(Token.RightParenthesis);
                inner.Token.Parenthesis = true;
                return inner;
            }
            if (token.Type == Token.Function)
            {
                Expect(Token.LeftParenthesis);
                var arguments = new List<ExpressionNode>();
                // "f()" gives an empty argument array; each comma starts another argument.
                if (Peek() != Token.RightParenthesis)
                {
                    arguments.Add(ParseBinary(1));
                    while (Peek() == Token.Comma)
                    {
                        position++;
                        arguments.Add(ParseBinary(1));
                    }
                }
                Expect(Token.RightParenthesis);
                return new ExpressionFunction(nextId++, token, arguments.ToArray());
            }
            return new ExpressionOperand(nextId++, token);
        }

        private Token Next()
        {
            if (position >= tokens.Count)
            {
                throw new FormatException("Unexpected end of expression");
            }
            return tokens[position++];
        }

        private int Peek()
        {
            return position < tokens.Count ? tokens[position].Type : Token.None;
        }

        private void Expect(int type)
        {
            if (Next().Type != type)
            {
                throw new FormatException("Expected " + (type == Token.LeftParenthesis ? "(" : type == Token.RightParenthesis ? ")" : "token"));
            }
        }

        /// <summary>
        /// Two-character symbols precede their one-character prefixes because FindIndex takes the
        /// first match, so "&lt;=" is never read as "&lt;" then "="; SymbolTypes pairs with Symbols
        /// by index.
        /// </summary>
        internal static readonly string[] Symbols = { "==", "!=", "<=", ">=", "&&", "||", "+", "-", "*", "/", "%", "^", "<", ">", "!", "(", ")", "," };
        internal static readonly int[] SymbolTypes =
        {
            Token.PS_Equal, Token.PS_Different, Token.PS_LessOrEqual, Token.PS_GreaterOrEqual, Token.LP_And, Token.LP_Or,
            Token.Op_Add, Token.Op_Subtract, Token.Op_Multiply, Token.Op_Divide, Token.Op_Modulo, Token.Op_Power,
            Token.PS_Less, Token.PS_Greater, Token.NOT, Token.LeftParenthesis, Token.RightParenthesis, Token.Comma
        };

        private static List<Token> Tokenize(string text)
        {
            var result = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    int start = i;
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                    // Digits and dots are read greedily, and any dot makes a float: "3" is an int
                    // token, ".5" a float; the text stays unparsed.
                    string number = text.Substring(start, i - start);
                    result.Add(new Token(number, number.Contains(".") ? Token.Constant_Float : Token.Constant_Int));
                }
                else if (c == '"' || c == '\'')
                {
                    // A string ends at the next matching quote, without escapes; the quotes are
                    // dropped, so 'a"b' gives the text a"b.
                    int end = text.IndexOf(c, i + 1);
                    if (end < 0) throw new FormatException("Unterminated string");
                    result.Add(new Token(text.Substring(i + 1, end - i - 1), Token.Constant_String));
                    i = end + 1;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_')) i++;
                    string word = text.Substring(start, i - start);
                    // Whitespace is skipped only to look for "(": "max (1, 2)" is a call, while a
                    // lone "max" is a variable.
                    int next = i;
                    while (next < text.Length && char.IsWhiteSpace(text[next])) next++;
                    result.Add(new Token(word, WordType(word, next < text.Length && text[next] == '(')));
                }
                else
                {
                    // CompareOrdinal on too few remaining characters is just a mismatch; a
                    // character starting no symbol, such as a lone "=", throws.
                    int s = Array.FindIndex(Symbols, symbol => string.CompareOrdinal(text, i, symbol, 0, symbol.Length) == 0);
                    if (s < 0) throw new FormatException("Unexpected character " + c);
                    result.Add(new Token(Symbols[s], SymbolTypes[s]));
                    i += Symbols[s].Length;
                }
            }
            return result;
        }

        private static int WordType(string word, bool call)
        {
            // Keywords match case-insensitively, so "TRUE" and "And" count as keywords.
            switch (word.ToLower(CultureInfo.InvariantCulture))
            {
                case "true": case "false": return Token.Constant_Boolean;
                case "nil": return Token.Constant_Nil;
                case "and": return Token.LP_And;
                case "or": return Token.LP_Or;
                case "not": return Token.NOT;
                default: return call ? Token.Function : Token.Var_Local;
            }
        }
    }
}
