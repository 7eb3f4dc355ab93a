namespace valrovia.Expressions
{
    /// <summary>
    /// Short names of the token types callers test operands against.
    /// </summary>
    public static class TokenType
    {
        public const int Number = Token.Constant_Int;
        public const int Variable = Token.Var_Local;
    }
}
