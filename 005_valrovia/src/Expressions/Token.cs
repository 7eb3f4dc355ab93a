namespace valrovia.Expressions
{
    /// <summary>
    /// One piece of an expression's text: its text, its kind and whether the source had brackets round it.
    /// </summary>
    public class Token
    {
        public const int None = 0;
        public const int Comma = 1;
        public const int LeftParenthesis = 2;
        public const int RightParenthesis = 3;
        public const int Op_Add = 4;
        public const int Op_Subtract = 5;
        public const int Op_Multiply = 6;
        public const int Op_Divide = 7;
        public const int Op_Modulo = 8;
        public const int Op_Power = 9;
        public const int NEG = 10;
        public const int NOT = 11;
        public const int PS_Equal = 12;
        public const int PS_Different = 13;
        public const int PS_Less = 14;
        public const int PS_LessOrEqual = 15;
        public const int PS_Greater = 16;
        public const int PS_GreaterOrEqual = 17;
        public const int Constant_Int = 18;
        public const int Constant_Float = 19;
        public const int Constant_Boolean = 20;
        public const int Constant_String = 21;
        public const int Constant_Nil = 22;
        public const int Var_Local = 23;
        public const int Function = 24;
        public const int LP_Or = 25;
        public const int LP_And = 26;

        public Token(string text, int type)
        {
            Text = text;
            Type = type;
        }

        public string Text { get; }

        public int Type { get; }

        /// <summary>
        /// The source had brackets round the node of this token.
        /// </summary>
        public bool Parenthesis { get; set; }

        /// <summary>
        /// Binding strength of an operator, higher binds tighter; 0 for anything else.
        /// </summary>
        public int Precedence()
        {
            switch (Type)
            {
                case LP_Or: return 1;
                case LP_And: return 2;
                case PS_Equal: case PS_Different: return 3;
                case PS_Less: case PS_LessOrEqual: case PS_Greater: case PS_GreaterOrEqual: return 4;
                case Op_Add: case Op_Subtract: return 5;
                case Op_Multiply: case Op_Divide: case Op_Modulo: return 6;
                case NEG: case NOT: return 7;
                case Op_Power: return 8;
                default: return 0;
            }
        }

        public bool IsUnaryOperator()
        {
            return Type == NEG || Type == NOT;
        }

        /// <summary>
        /// A constant or a variable: a leaf of the tree.
        /// </summary>
        public bool IsOperand()
        {
            return Type >= Constant_Int && Type <= Var_Local;
        }

        public bool IsBinaryOperator()
        {
            return Precedence() > 0 && !IsUnaryOperator();
        }

        public static bool IsBooleanOperator(int type)
        {
            return type == LP_Or || type == LP_And || (type >= PS_Equal && type <= PS_GreaterOrEqual);
        }

        /// <summary>
        /// The text of a symbol token type as the parser reads it ("(" for LeftParenthesis); "" for a type with no fixed text.
        /// </summary>
        public static string GetTokenText(int type)
        {
            int index = System.Array.IndexOf(Parser.SymbolTypes, type);
            return index < 0 ? "" : Parser.Symbols[index];
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
