namespace Humanizer
{
    /// <summary>
    /// Words is 0 and the default; values follow declared order, so inserting a member renumbers
    /// every later display type.
    /// </summary>
    public enum DisplayTypeEnum
    {
        /// <summary>
        /// Display Numbers as 213 or 'two hundred and thirteen'
        /// </summary>
        Words,

        /// <summary>
        /// Display Numbers as 213 -> '200 + 10 + 3' or (two hundred and thirteen) -> '(200 + 10 + 3)'
        /// </summary>
        DecomposedWords,

        /// <summary>
        /// display 213 -> 200 + 10 + 3 (no parenthesis around complete equation)
        /// </summary>
        DecomposedWordsEquation,

        /// <summary>
        /// Display 213 -> 2 hundreds, 1 tenth, 3
        /// </summary>
        DecomposedNumber,

        /// <summary>
        /// Display 213 -> 200+10+3
        /// </summary>
        Decomposed,

        /// <summary>
        /// Display 213 -> 213
        /// </summary>
        Numerical
        
    }
}
