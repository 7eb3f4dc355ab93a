/*
 * Flags enum where None is 0 and ReplaceVariablesByQuestionMarks is bit value 1, combinable with
 * |.
 */
using System;

namespace TalreLin.School.Utilities
{
    [Flags]
    public enum ExpressionDisplayTypeOptions
    {
        None = 0,
        ReplaceVariablesByQuestionMarks= 1 << 0,
    }
}
