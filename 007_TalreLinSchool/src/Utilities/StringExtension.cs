using System;
using System.Collections.Generic;

public static class StringExtension
{
    /// <summary>
    /// The non-empty parts of the text between separators, each parsed: "5 10 20" gives 5, 10, 20.
    /// </summary>
    public static List<T> Split<T>(this string _text, Func<string, T> _parse, char _separator)
    {
        return AppUtils.Split(_text, _parse, new[] { _separator });
    }
}
